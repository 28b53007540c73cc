using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WELNEDEX.Services;

namespace WELNEDEX.Properties
{
	/// <summary>
	/// The combo index is the patch level minus one: Low is 1, Medium 2, High 3.
	/// </summary>
	public sealed class DetailProperties : System.Windows.Forms.UserControl, IPropertiesPage
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cmbSubpatch;
		private System.Windows.Forms.CheckBox chkSubpatch;

		private PropertiesContainerForm m_container = null;
		private System.Windows.Forms.Label lblSubpatchLevel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkWeights;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DetailProperties()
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
			chkSubpatch.Checked = PropertiesService.Instance.Subpatch;
			chkWeights.Checked = PropertiesService.Instance.ApplyWeights;
			// PatchLevel must be 0..3. A value of 0 clears the selection, and anything higher
			// throws from SelectedIndex.
			cmbSubpatch.SelectedIndex = PropertiesService.Instance.PatchLevel - 1;

			// Handlers are attached after the values are loaded, so loading does not request a
			// refresh. Calling this twice attaches each handler twice.
			chkSubpatch.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkWeights.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			cmbSubpatch.SelectedIndexChanged += new EventHandler( OnObjectRefreshRequired );
		}

		/// <summary>
		/// Save the values shown in the UI back to the current properties.
		/// </summary>
		public void SaveProperties()
		{
			PropertiesService.Instance.Subpatch = chkSubpatch.Checked;
			PropertiesService.Instance.ApplyWeights = chkWeights.Checked;
			// With nothing selected, level 0 is saved.
			PropertiesService.Instance.PatchLevel = cmbSubpatch.SelectedIndex + 1;
		}

		/// <summary>
		/// Returns the title of this page to display as an item in the tree.
		/// </summary>
		/// <returns>the title of this page to display as an item in the tree.</returns>
		public string GetTitle()
		{
			return "Detail";
		}

		/// <summary>
		/// Store a reference to the properties container.
		/// </summary>
		/// <param name="container">the properties container to refer to if this object needs to be updated etc.</param>
		public void SetContainer( PropertiesContainerForm container )
		{
			m_container = container;
		}

		/// <summary>
		/// SetContainer must have been called before the user changes a control.
		/// </summary>
		private void OnObjectRefreshRequired( object sender, EventArgs e )
		{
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
			this.lblSubpatchLevel = new System.Windows.Forms.Label();
			this.chkWeights = new System.Windows.Forms.CheckBox();
			this.chkSubpatch = new System.Windows.Forms.CheckBox();
			this.cmbSubpatch = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblSubpatchLevel);
			this.groupBox1.Controls.Add(this.chkWeights);
			this.groupBox1.Controls.Add(this.chkSubpatch);
			this.groupBox1.Controls.Add(this.cmbSubpatch);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 112);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Sub-patching";
			// 
			// lblSubpatchLevel
			// 
			this.lblSubpatchLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblSubpatchLevel.Location = new System.Drawing.Point(16, 84);
			this.lblSubpatchLevel.Name = "lblSubpatchLevel";
			this.lblSubpatchLevel.Size = new System.Drawing.Size(80, 23);
			this.lblSubpatchLevel.TabIndex = 3;
			this.lblSubpatchLevel.Text = "Sub-patch level:";
			// 
			// chkWeights
			// 
			this.chkWeights.Enabled = false;
			this.chkWeights.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkWeights.Location = new System.Drawing.Point(16, 48);
			this.chkWeights.Name = "chkWeights";
			this.chkWeights.Size = new System.Drawing.Size(248, 24);
			this.chkWeights.TabIndex = 1;
			this.chkWeights.Text = "Apply weight maps";
			// 
			// chkSubpatch
			// 
			this.chkSubpatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkSubpatch.Location = new System.Drawing.Point(16, 24);
			this.chkSubpatch.Name = "chkSubpatch";
			this.chkSubpatch.Size = new System.Drawing.Size(248, 24);
			this.chkSubpatch.TabIndex = 0;
			this.chkSubpatch.Text = "Apply sub-patching to patch polygons";
			// 
			// cmbSubpatch
			// 
			this.cmbSubpatch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSubpatch.Items.AddRange(new object[] {
															 "Low",
															 "Medium",
															 "High"});
			this.cmbSubpatch.Location = new System.Drawing.Point(104, 80);
			this.cmbSubpatch.Name = "cmbSubpatch";
			this.cmbSubpatch.Size = new System.Drawing.Size(112, 21);
			this.cmbSubpatch.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label2.Location = new System.Drawing.Point(16, 232);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(304, 32);
			this.label2.TabIndex = 6;
			this.label2.Text = "Note: Setting sub-patch level to High is not recommended for slow machines or machines with low memory.";
			// 
			// DetailProperties
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupBox1);
			this.Name = "DetailProperties";
			this.Size = new System.Drawing.Size(336, 272);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
