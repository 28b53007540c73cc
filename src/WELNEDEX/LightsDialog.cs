/*
 * Provides a Windows Forms dialog for editing four OpenGL lights, each stored under its own
 * registry subkey through LightInfo. Each edit follows the same path: load the selected light's
 * LightInfo from the registry, change one field from a control, apply it with UpdateGLLight,
 * invalidate the owner's renderer, then save it back. The selected light is held in
 * m_currentLightIndex, which comes from the radio buttons' TabIndex. The active checkboxes also
 * use TabIndex to pick both the subkey and GL_LIGHTn. Owner must be a BELVONORForm, because the
 * handlers cast it to reach Renderer.
 */
namespace WELNEDEX
{
	using System;
	using System.ComponentModel;
	using System.Drawing; 
	using System.Windows.Forms;
	using Tao.OpenGl;
	using WELNEDEX.Geometry;

	public sealed class LightsDialog : System.Windows.Forms.Form
	{
		// Registry names for the 4 OpenGL lights
        public const string REG_LIGHT = "Light";
		public const string REG_LIGHT1 = "Light0";
		public const string REG_LIGHT2 = "Light1";
		public const string REG_LIGHT3 = "Light2";
		public const string REG_LIGHT4 = "Light3";

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioLight1;
		private System.Windows.Forms.RadioButton radioLight2;
		private System.Windows.Forms.RadioButton radioLight3;
		private System.Windows.Forms.RadioButton radioLight4;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkLight1;
		private System.Windows.Forms.CheckBox checkLight2;
		private System.Windows.Forms.CheckBox checkLight4;
		private System.Windows.Forms.CheckBox checkLight3;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label lblColour;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnColour;
		private System.Windows.Forms.TrackBar trackSpecular;
		private System.Windows.Forms.HScrollBar hScrollBarXPos;
		private System.Windows.Forms.HScrollBar hScrollBarYPos;
		private System.Windows.Forms.HScrollBar hScrollBarZPos;
		private System.Windows.Forms.TrackBar trackIntensity;
		private System.Windows.Forms.Label lblIntensity;
		private System.Windows.Forms.ColorDialog colorDialog;

		/// <summary>
		/// Index 0 to 3 of the light shown in the settings group; it starts at 0 to match
		/// radioLight1 being checked in InitializeComponent.
		/// </summary>
		private int m_currentLightIndex = 0;

		/// <summary>
		/// Ambient term shared by every light: black with alpha 1, so only diffuse and specular
		/// light the scene.
		/// </summary>
		public static float[] LightAmbient = new float[]{ 0.0f, 0.0f, 0.0f, 1.0f };

		private System.ComponentModel.Container components = null;
		
		public LightsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// initialize light checkboxes
			LightInfo info = new LightInfo();

			// One LightInfo is reused for all four subkeys, and only its Active flag is read after
			// each load. The checkboxes are set before OnActiveLightCheckChanged is attached
			// below, so these loads never write to the registry or touch OpenGL.
			info.DeserialiseFromRegistry(REG_LIGHT1);
			checkLight1.Checked = info.Active;

			info.DeserialiseFromRegistry(REG_LIGHT2);
			checkLight2.Checked = info.Active;

			info.DeserialiseFromRegistry(REG_LIGHT3);
			checkLight3.Checked = info.Active;

			info.DeserialiseFromRegistry(REG_LIGHT4);
			checkLight4.Checked = info.Active;
			
			BindCurrentLightDetails();

			// now set the changed handlers
			checkLight1.CheckedChanged += new System.EventHandler(OnActiveLightCheckChanged);
			checkLight2.CheckedChanged += new System.EventHandler(OnActiveLightCheckChanged);
			checkLight3.CheckedChanged += new System.EventHandler(OnActiveLightCheckChanged);
			checkLight4.CheckedChanged += new System.EventHandler(OnActiveLightCheckChanged);
		}

		/// <summary>
		/// static method to take a LightInfo structure and
		/// update the currently displayed OpenGL scene with it 
		/// </summary>
		/// <param name="lightIndex">The GL_LIGHTn  const for OpenGL</param>
		/// <param name="info">The LightInfo structure to use</param>
		public static void UpdateGLLight(int lightIndex, LightInfo info)
		{
			// load up ambient light, which is currently static
			Gl.glLightfv(lightIndex, Gl.GL_AMBIENT, LightAmbient );

			// Diffuse is colour scaled by intensity, e.g. colour (1, 0.5, 0) at intensity 0.5
			// gives (0.5, 0.25, 0, 1).
			float[]	light;

			// load up the diffuse light values from user specified info and save in light
			light = new float[]
				{ info.Colour.Red * info.Intensity,
					info.Colour.Green * info.Intensity,
					info.Colour.Blue * info.Intensity,
					1.0f 
				};
			
			Gl.glLightfv(lightIndex, Gl.GL_DIFFUSE, light );

			// Specular is a grey of equal RGB parts, so it brightens highlights without tinting
			// them.
			light = new float[] 
				{
					info.Specular,
					info.Specular,
					info.Specular,
					1.0f
				};
			Gl.glLightfv(lightIndex, Gl.GL_SPECULAR, light );
			// invert X so up is left!
			light = new float[] { -info.Position.X, info.Position.Y, info.Position.Z, 1.0f };
			// A w of 1.0 makes this a positional light, and OpenGL transforms it by the modelview
			// matrix current at this call.
			Gl.glLightfv(lightIndex, Gl.GL_POSITION, light );
			
			// this line is key, we enable or disable depending on what the user wants to see!
			if( info.Active )
				Gl.glEnable( lightIndex );
			else
				Gl.glDisable( lightIndex );
		}
		
		/// <summary>
		/// Each radio button's TabIndex (0 to 3) is the light index; controls are rebound only when
		/// that index differs from the stored one.
		/// </summary>
		private void OnLightChanged(object sender, System.EventArgs e)
		{
			RadioButton lightbutton = sender as RadioButton;
			int newLightIndex = lightbutton.TabIndex;

			if( newLightIndex != m_currentLightIndex )
			{
				// then go set all the fully intensity slider and whatnot to the right values for this light
				m_currentLightIndex = newLightIndex;
				BindCurrentLightDetails();
			}
		}

		/// <summary>
		/// The checkbox TabIndex picks both the subkey and the GL light, e.g. TabIndex 2 gives
		/// "Light2" and GL_LIGHT0 + 2. The whole LightInfo is reloaded first, so only Active
		/// changes before it is saved and applied.
		/// </summary>
		private void OnActiveLightCheckChanged(object sender, System.EventArgs e)
		{
			CheckBox lightbutton = sender as CheckBox;
			int lightIndex = lightbutton.TabIndex;

			// change the light's info in the registry
			LightInfo info = new LightInfo();
			info.DeserialiseFromRegistry( REG_LIGHT + lightIndex );

			info.Active = lightbutton.Checked;
			info.SerialiseToRegistry( REG_LIGHT + lightIndex );

			// then update the current GL scene
			UpdateGLLight( Gl.GL_LIGHT0 + lightIndex, info );
            ((BELVONORForm)( Owner )).Renderer.Invalidate();
		}

		/// <summary>
		/// Setting a Value raises ValueChanged, which would reload, reapply and resave the light
		/// once per control. The handlers are therefore detached while values load. Removing a new
		/// delegate works because delegates compare equal by target and method.
		/// </summary>
		private void BindCurrentLightDetails()
		{
			LightInfo info = GetCurrentLightInfo();
			
			// disable our change handlers while we set the scroll values to those of the registry...
			hScrollBarXPos.ValueChanged -= new System.EventHandler(OnXPositionChanged);
			hScrollBarYPos.ValueChanged -= new System.EventHandler(OnYPositionChanged);
			hScrollBarZPos.ValueChanged -= new System.EventHandler(OnZPositionChanged);
			trackSpecular.ValueChanged -= new System.EventHandler(OnSpecularIntensityChanged);
			trackIntensity.ValueChanged -= new System.EventHandler(OnIntensityValueChanged);

			// Intensity and specular are stored as fractions and shown as 0 to 100, e.g. 0.75
			// becomes 75. A stored value above 1 would be outside the bar's range, and the
			// TrackBar throws on it.
			trackIntensity.Value = (int) (info.Intensity * 100.0f);
			trackSpecular.Value = (int) (info.Specular * 100.0f);
			btnColour.BackColor = info.Colour.ToColor();
			
			// Position components are truncated to int for scroll bars ranging from -250 to 250.
			hScrollBarXPos.Value = (int) info.Position.X;
			hScrollBarYPos.Value = (int) info.Position.Y;
			hScrollBarZPos.Value = (int) info.Position.Z;

			// renable them now
			hScrollBarXPos.ValueChanged += new System.EventHandler(OnXPositionChanged);
			hScrollBarYPos.ValueChanged += new System.EventHandler(OnYPositionChanged);
			hScrollBarZPos.ValueChanged += new System.EventHandler(OnZPositionChanged);
			trackSpecular.ValueChanged += new System.EventHandler(OnSpecularIntensityChanged);
			trackIntensity.ValueChanged += new System.EventHandler(OnIntensityValueChanged);
		}

		/// <summary>
		/// Returns a fresh copy from the registry on each call, so every handler starts from the
		/// stored state rather than from other controls.
		/// </summary>
		private LightInfo GetCurrentLightInfo()
		{
			LightInfo info = new LightInfo();

			// read the info in from our custom subkey from the registry
			info.DeserialiseFromRegistry( REG_LIGHT + m_currentLightIndex );

			return info;
		}

		/// <summary>
		/// helper method to update the current light in the scene, and save to the registry
		/// </summary>
		/// <param name="info">Light structure with user info about the current OpenGL scene</param>
		private void UpdateCurrentLight( LightInfo info )
		{
			// The GL state is set before the redraw is requested, so the repaint shows the new
			// values; the registry write follows afterwards.
			UpdateGLLight( Gl.GL_LIGHT0 + m_currentLightIndex, info );
            ((BELVONORForm)(Owner)).Renderer.Invalidate();
			info.SerialiseToRegistry( REG_LIGHT + m_currentLightIndex );
		}
		
		private void OnColourButtonClick(object sender, System.EventArgs e)
		{
			// show user the colour dialog and let them change
			colorDialog.Color = this.btnColour.BackColor;
            
			// save the result for immediate update and storage of changes
			if( colorDialog.ShowDialog() == DialogResult.OK )
			{
				// Kept on the button so that reopening the colour dialog starts from the current
				// choice.
				btnColour.BackColor = colorDialog.Color;
				
				LightInfo info = GetCurrentLightInfo();

				info.Colour = new ColourTriple( colorDialog.Color );
				UpdateCurrentLight( info );
			}
		}

		private void OnIntensityValueChanged(object sender, System.EventArgs e)
		{
			TrackBar bar = (TrackBar) sender;

			LightInfo info = GetCurrentLightInfo();

			// Converts the 0 to 100 bar back to a fraction, e.g. 40 gives 0.4.
			info.Intensity = bar.Value / 100.0f;
			UpdateCurrentLight( info );
		}

		private void OnSpecularIntensityChanged(object sender, System.EventArgs e)
		{
			TrackBar bar = (TrackBar) sender;

			LightInfo info = GetCurrentLightInfo();
			
			info.Specular = bar.Value / 100.0f;
			UpdateCurrentLight( info );
		}

		private void OnXPositionChanged(object sender, System.EventArgs e)
		{
			ScrollBar bar = (ScrollBar) sender;

			LightInfo info = GetCurrentLightInfo();

			// The raw scroll value is stored; UpdateGLLight negates X only when sending it to
			// OpenGL.
			info.Position.X = bar.Value;
			UpdateCurrentLight( info );
		}

		private void OnYPositionChanged(object sender, System.EventArgs e)
		{
			ScrollBar bar = (ScrollBar) sender;

			LightInfo info = GetCurrentLightInfo();

			info.Position.Y = bar.Value;
			UpdateCurrentLight( info );
		}

		private void OnZPositionChanged(object sender, System.EventArgs e)
		{
			ScrollBar bar = (ScrollBar) sender;

			LightInfo info = GetCurrentLightInfo();

			info.Position.Z = bar.Value;
			UpdateCurrentLight( info );
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Holds the designer layout. The TabIndex values on the radio buttons and checkboxes
		/// double as light indices for the handlers, so renumbering them changes which light is
		/// edited. The ValueChanged handlers attached here are detached and reattached in
		/// BindCurrentLightDetails.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LightsDialog));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioLight4 = new System.Windows.Forms.RadioButton();
			this.radioLight3 = new System.Windows.Forms.RadioButton();
			this.radioLight2 = new System.Windows.Forms.RadioButton();
			this.radioLight1 = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkLight4 = new System.Windows.Forms.CheckBox();
			this.checkLight3 = new System.Windows.Forms.CheckBox();
			this.checkLight2 = new System.Windows.Forms.CheckBox();
			this.checkLight1 = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.hScrollBarZPos = new System.Windows.Forms.HScrollBar();
			this.hScrollBarYPos = new System.Windows.Forms.HScrollBar();
			this.hScrollBarXPos = new System.Windows.Forms.HScrollBar();
			this.trackSpecular = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			this.trackIntensity = new System.Windows.Forms.TrackBar();
			this.lblIntensity = new System.Windows.Forms.Label();
			this.btnColour = new System.Windows.Forms.Button();
			this.lblColour = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackSpecular)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackIntensity)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioLight4);
			this.groupBox1.Controls.Add(this.radioLight3);
			this.groupBox1.Controls.Add(this.radioLight2);
			this.groupBox1.Controls.Add(this.radioLight1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(80, 120);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Current Light";
			// 
			// radioLight4
			// 
			this.radioLight4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioLight4.Location = new System.Drawing.Point(12, 88);
			this.radioLight4.Name = "radioLight4";
			this.radioLight4.Size = new System.Drawing.Size(56, 24);
			this.radioLight4.TabIndex = 3;
			this.radioLight4.Text = "Light 4";
			this.radioLight4.CheckedChanged += new System.EventHandler(this.OnLightChanged);
			// 
			// radioLight3
			// 
			this.radioLight3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioLight3.Location = new System.Drawing.Point(12, 64);
			this.radioLight3.Name = "radioLight3";
			this.radioLight3.Size = new System.Drawing.Size(56, 24);
			this.radioLight3.TabIndex = 2;
			this.radioLight3.Text = "Light 3";
			this.radioLight3.CheckedChanged += new System.EventHandler(this.OnLightChanged);
			// 
			// radioLight2
			// 
			this.radioLight2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioLight2.Location = new System.Drawing.Point(12, 40);
			this.radioLight2.Name = "radioLight2";
			this.radioLight2.Size = new System.Drawing.Size(56, 24);
			this.radioLight2.TabIndex = 1;
			this.radioLight2.Text = "Light 2";
			this.radioLight2.CheckedChanged += new System.EventHandler(this.OnLightChanged);
			// 
			// radioLight1
			// 
			this.radioLight1.Checked = true;
			this.radioLight1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioLight1.Location = new System.Drawing.Point(12, 16);
			this.radioLight1.Name = "radioLight1";
			this.radioLight1.Size = new System.Drawing.Size(56, 24);
			this.radioLight1.TabIndex = 0;
			this.radioLight1.TabStop = true;
			this.radioLight1.Text = "Light 1";
			this.radioLight1.CheckedChanged += new System.EventHandler(this.OnLightChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkLight4);
			this.groupBox2.Controls.Add(this.checkLight3);
			this.groupBox2.Controls.Add(this.checkLight2);
			this.groupBox2.Controls.Add(this.checkLight1);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(8, 136);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(80, 120);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Active Lights";
			// 
			// checkLight4
			// 
			this.checkLight4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkLight4.Location = new System.Drawing.Point(12, 88);
			this.checkLight4.Name = "checkLight4";
			this.checkLight4.Size = new System.Drawing.Size(60, 24);
			this.checkLight4.TabIndex = 3;
			this.checkLight4.Text = "Light 4";
			// 
			// checkLight3
			// 
			this.checkLight3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkLight3.Location = new System.Drawing.Point(12, 64);
			this.checkLight3.Name = "checkLight3";
			this.checkLight3.Size = new System.Drawing.Size(60, 24);
			this.checkLight3.TabIndex = 2;
			this.checkLight3.Text = "Light 3";
			// 
			// checkLight2
			// 
			this.checkLight2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkLight2.Location = new System.Drawing.Point(12, 40);
			this.checkLight2.Name = "checkLight2";
			this.checkLight2.Size = new System.Drawing.Size(60, 24);
			this.checkLight2.TabIndex = 1;
			this.checkLight2.Text = "Light 2";
			// 
			// checkLight1
			// 
			this.checkLight1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkLight1.Location = new System.Drawing.Point(12, 16);
			this.checkLight1.Name = "checkLight1";
			this.checkLight1.Size = new System.Drawing.Size(60, 24);
			this.checkLight1.TabIndex = 0;
			this.checkLight1.Text = "Light 1";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.hScrollBarZPos);
			this.groupBox3.Controls.Add(this.hScrollBarYPos);
			this.groupBox3.Controls.Add(this.hScrollBarXPos);
			this.groupBox3.Controls.Add(this.trackSpecular);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.trackIntensity);
			this.groupBox3.Controls.Add(this.lblIntensity);
			this.groupBox3.Controls.Add(this.btnColour);
			this.groupBox3.Controls.Add(this.lblColour);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(96, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(216, 248);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Current Light Settings";
			// 
			// hScrollBarZPos
			// 
			this.hScrollBarZPos.Location = new System.Drawing.Point(16, 216);
			this.hScrollBarZPos.Maximum = 250;
			this.hScrollBarZPos.Minimum = -250;
			this.hScrollBarZPos.Name = "hScrollBarZPos";
			this.hScrollBarZPos.Size = new System.Drawing.Size(184, 15);
			this.hScrollBarZPos.TabIndex = 5;
			this.hScrollBarZPos.ValueChanged += new System.EventHandler(this.OnZPositionChanged);
			// 
			// hScrollBarYPos
			// 
			this.hScrollBarYPos.Location = new System.Drawing.Point(16, 184);
			this.hScrollBarYPos.Maximum = 250;
			this.hScrollBarYPos.Minimum = -250;
			this.hScrollBarYPos.Name = "hScrollBarYPos";
			this.hScrollBarYPos.Size = new System.Drawing.Size(184, 15);
			this.hScrollBarYPos.TabIndex = 4;
			this.hScrollBarYPos.ValueChanged += new System.EventHandler(this.OnYPositionChanged);
			// 
			// hScrollBarXPos
			// 
			this.hScrollBarXPos.Location = new System.Drawing.Point(16, 152);
			this.hScrollBarXPos.Maximum = 250;
			this.hScrollBarXPos.Minimum = -250;
			this.hScrollBarXPos.Name = "hScrollBarXPos";
			this.hScrollBarXPos.Size = new System.Drawing.Size(184, 15);
			this.hScrollBarXPos.TabIndex = 3;
			this.hScrollBarXPos.ValueChanged += new System.EventHandler(this.OnXPositionChanged);
			// 
			// trackSpecular
			// 
			this.trackSpecular.LargeChange = 20;
			this.trackSpecular.Location = new System.Drawing.Point(88, 96);
			this.trackSpecular.Maximum = 100;
			this.trackSpecular.Name = "trackSpecular";
			this.trackSpecular.Size = new System.Drawing.Size(120, 45);
			this.trackSpecular.SmallChange = 10;
			this.trackSpecular.TabIndex = 2;
			this.trackSpecular.TickFrequency = 10;
			this.trackSpecular.ValueChanged += new System.EventHandler(this.OnSpecularIntensityChanged);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(104, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "Specular Intensity:";
            // 
			// trackIntensity
			// 
			this.trackIntensity.LargeChange = 20;
			this.trackIntensity.Location = new System.Drawing.Point(88, 40);
			this.trackIntensity.Maximum = 100;
			this.trackIntensity.Name = "trackIntensity";
			this.trackIntensity.Size = new System.Drawing.Size(120, 45);
			this.trackIntensity.SmallChange = 10;
			this.trackIntensity.TabIndex = 1;
			this.trackIntensity.TickFrequency = 10;
			this.trackIntensity.ValueChanged += new System.EventHandler(this.OnIntensityValueChanged);
			// 
			// lblIntensity
			// 
			this.lblIntensity.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblIntensity.Location = new System.Drawing.Point(100, 24);
			this.lblIntensity.Name = "lblIntensity";
			this.lblIntensity.Size = new System.Drawing.Size(88, 23);
			this.lblIntensity.TabIndex = 2;
			this.lblIntensity.Text = "Intensity:";
			// 
			// btnColour
			// 
			this.btnColour.BackColor = System.Drawing.Color.White;
			this.btnColour.Location = new System.Drawing.Point(16, 48);
			this.btnColour.Name = "btnColour";
			this.btnColour.Size = new System.Drawing.Size(56, 48);
			this.btnColour.TabIndex = 0;
			this.btnColour.Click += new System.EventHandler(this.OnColourButtonClick);
			// 
			// lblColour
			// 
			this.lblColour.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblColour.Location = new System.Drawing.Point(20, 32);
			this.lblColour.Name = "lblColour";
			this.lblColour.Size = new System.Drawing.Size(40, 23);
			this.lblColour.TabIndex = 0;
			this.lblColour.Text = "Colour:";
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(20, 136);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 23);
			this.label2.TabIndex = 12;
			this.label2.Text = "X Position:";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(20, 168);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 13;
			this.label3.Text = "Y Position:";
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(20, 200);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 23);
			this.label4.TabIndex = 14;
			this.label4.Text = "Z Position:";
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))); 
			this.groupBox4.Controls.Add(this.btnClose);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Location = new System.Drawing.Point(-8, 264);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(336, 100);
			this.groupBox4.TabIndex = 99;
			this.groupBox4.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(132, 20);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "&Close";
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.FullOpen = true;
			// 
			// LightsDialog
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 317);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LightsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Light Controls";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackSpecular)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackIntensity)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
