/*
 * Builds the "General" preferences page, which copies the load and keyboard settings from the
 * shared PropertiesService instance into its controls and writes them back.
 * PropertiesContainerForm.AddPropertiesPage calls SetContainer and then InitProperties, and the
 * container's OK click calls SaveProperties. Toggling the centre or scale box marks the
 * container's loaded item for refresh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WELNEDEX.Services;

namespace WELNEDEX.Properties
{
	public sealed class GeneralProperties : System.Windows.Forms.UserControl, IPropertiesPage
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkAutoCentre;
		private System.Windows.Forms.CheckBox chkAutoScale;
		private System.Windows.Forms.CheckBox chkResetObject;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label lblKeyRotation;
		private System.Windows.Forms.NumericUpDown numKeyRotation;
		private System.Windows.Forms.Label lblKeyScaling;
		private System.Windows.Forms.NumericUpDown numKeyScaling;

		/// <summary>
		/// Null until SetContainer runs. OnObjectRefreshRequired dereferences it, so the container
		/// must be set before any hooked checkbox changes.
		/// </summary>
		private PropertiesContainerForm m_container = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GeneralProperties()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Read in the current properties and update the UI for display.
		/// </summary>
		public void InitProperties()
		{
			chkAutoCentre.Checked = PropertiesService.Instance.AutoCentre;
			chkAutoScale.Checked = PropertiesService.Instance.AutoScale;
			chkResetObject.Checked = PropertiesService.Instance.ResetObject;
			// NumericUpDown.Value throws ArgumentOutOfRangeException for a stored value outside
			// the designer range of 1 to 180.
			numKeyRotation.Value = PropertiesService.Instance.KeyRotation;
			// The float becomes a decimal for a control limited to 1 to 10, stepping by 0.05 and
			// showing two places, so a stored 1.1 displays as 1.10.
			numKeyScaling.Value = (decimal) PropertiesService.Instance.KeyScaling;

			// The handlers are attached only after the values above are loaded, so filling the
			// boxes does not itself flag a refresh.
			chkAutoCentre.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkAutoScale.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
		}

		/// <summary>
		/// Save the values shown in the UI back to the current properties.
		/// </summary>
		public void SaveProperties()
		{
			PropertiesService.Instance.AutoCentre = chkAutoCentre.Checked;
			PropertiesService.Instance.AutoScale = chkAutoScale.Checked;
			PropertiesService.Instance.ResetObject = chkResetObject.Checked;
			// The control shows no decimal places, so the int cast matches what the user sees.
			PropertiesService.Instance.KeyRotation = (int) numKeyRotation.Value;
			// Decimal to float conversion, so a value such as 1.05 is stored as the nearest float.
			PropertiesService.Instance.KeyScaling = (float) numKeyScaling.Value;
		}

		/// <summary>
		/// Returns the title of this page to display as an item in the tree.
		/// </summary>
		/// <returns>the title of this page to display as an item in the tree.</returns>
		public string GetTitle()
		{
			// The container's page list shows this text as the item for this page.
			return "General";
		}

		/// <summary>
		/// Store a reference to the properties container.
		/// </summary>
		/// <param name="container">the properties container to refer to if this object needs to be updated etc.</param>
		public void SetContainer( PropertiesContainerForm container )
		{
			m_container = container;
		}

		private void OnObjectRefreshRequired( object sender, EventArgs e )
		{
			// This only raises the flag. The reset box and the keyboard values never set it,
			// because they do not change how the object is loaded.
			m_container.RefreshLoadedItem = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkAutoCentre = new System.Windows.Forms.CheckBox();
			this.chkAutoScale = new System.Windows.Forms.CheckBox();
			this.chkResetObject = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblKeyRotation = new System.Windows.Forms.Label();
			this.numKeyRotation = new System.Windows.Forms.NumericUpDown();
			this.lblKeyScaling = new System.Windows.Forms.Label();
			this.numKeyScaling = new System.Windows.Forms.NumericUpDown();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numKeyRotation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numKeyScaling)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkAutoCentre);
			this.groupBox1.Controls.Add(this.chkAutoScale);
			this.groupBox1.Controls.Add(this.chkResetObject);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 104);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Loading objects";
			// 
			// chkAutoCentre
			// 
			this.chkAutoCentre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoCentre.Location = new System.Drawing.Point(16, 24);
			this.chkAutoCentre.Name = "chkAutoCentre";
			this.chkAutoCentre.Size = new System.Drawing.Size(288, 24);
			this.chkAutoCentre.TabIndex = 0;
			this.chkAutoCentre.Text = "Centre the object in the view";
			// 
			// chkAutoScale
			// 
			this.chkAutoScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoScale.Location = new System.Drawing.Point(16, 48);
			this.chkAutoScale.Name = "chkAutoScale";
			this.chkAutoScale.Size = new System.Drawing.Size(288, 24);
			this.chkAutoScale.TabIndex = 1;
			this.chkAutoScale.Text = "Scale the object to fit the view";
			// 
			// chkResetObject
			// 
			this.chkResetObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkResetObject.Location = new System.Drawing.Point(16, 72);
			this.chkResetObject.Name = "chkResetObject";
			this.chkResetObject.Size = new System.Drawing.Size(288, 24);
			this.chkResetObject.TabIndex = 2;
			this.chkResetObject.Text = "Reset the view when an object is loaded";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblKeyRotation);
			this.groupBox2.Controls.Add(this.numKeyRotation);
			this.groupBox2.Controls.Add(this.lblKeyScaling);
			this.groupBox2.Controls.Add(this.numKeyScaling);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(8, 120);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 80);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Keyboard";
			// 
			// lblKeyRotation
			// 
			this.lblKeyRotation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblKeyRotation.Location = new System.Drawing.Point(16, 24);
			this.lblKeyRotation.Name = "lblKeyRotation";
			this.lblKeyRotation.Size = new System.Drawing.Size(184, 20);
			this.lblKeyRotation.TabIndex = 0;
			this.lblKeyRotation.Text = "Arrow keys rotate by (degrees):";
			// 
			// numKeyRotation
			// 
			this.numKeyRotation.Location = new System.Drawing.Point(208, 22);
			this.numKeyRotation.Maximum = new System.Decimal(new int[] {180, 0, 0, 0});
			this.numKeyRotation.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.numKeyRotation.Name = "numKeyRotation";
			this.numKeyRotation.Size = new System.Drawing.Size(64, 20);
			this.numKeyRotation.TabIndex = 1;
			this.numKeyRotation.Value = new System.Decimal(new int[] {5, 0, 0, 0});
			// 
			// lblKeyScaling
			// 
			this.lblKeyScaling.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblKeyScaling.Location = new System.Drawing.Point(16, 50);
			this.lblKeyScaling.Name = "lblKeyScaling";
			this.lblKeyScaling.Size = new System.Drawing.Size(184, 20);
			this.lblKeyScaling.TabIndex = 2;
			this.lblKeyScaling.Text = "'<' and '>' keys scale by (factor):";
			// 
			// numKeyScaling
			// 
			this.numKeyScaling.DecimalPlaces = 2;
			this.numKeyScaling.Increment = new System.Decimal(new int[] {5, 0, 0, 131072});
			this.numKeyScaling.Location = new System.Drawing.Point(208, 48);
			this.numKeyScaling.Maximum = new System.Decimal(new int[] {10, 0, 0, 0});
			this.numKeyScaling.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.numKeyScaling.Name = "numKeyScaling";
			this.numKeyScaling.Size = new System.Drawing.Size(64, 20);
			this.numKeyScaling.TabIndex = 3;
			this.numKeyScaling.Value = new System.Decimal(new int[] {11, 0, 0, 65536});
			// 
			// GeneralProperties
			// 
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "GeneralProperties";
			this.Size = new System.Drawing.Size(336, 272);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numKeyRotation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numKeyScaling)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
