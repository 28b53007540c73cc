/*
 * Builds the "Polygon" preferences page, which maps six checkboxes to PropertiesService flags that
 * choose which polygon sizes are drawn and whether concave polygons are tesselated. The container
 * calls SetContainer and InitProperties when it adds the page, and SaveProperties when OK is
 * clicked. Every box on this page marks the container's loaded item for refresh when toggled,
 * because each one changes what is built from the object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WELNEDEX.Services;

namespace WELNEDEX.Properties
{
	public sealed class PolygonProperties : System.Windows.Forms.UserControl, IPropertiesPage
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkPoints;
		private System.Windows.Forms.CheckBox chkLines;
		private System.Windows.Forms.CheckBox chkTris;
		private System.Windows.Forms.CheckBox chkQuads;
		private System.Windows.Forms.CheckBox chkPolys;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkTesselate;

		/// <summary>
		/// Null until SetContainer runs. The refresh handler dereferences it, so InitProperties
		/// must not hook events before the container is set.
		/// </summary>
		private PropertiesContainerForm m_container = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PolygonProperties()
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
			// By their labels the boxes split polygons by point count: 1 for points, 2 for lines,
			// 3 for triangles, 4 for quads, and more than four for polys.
			chkPoints.Checked = PropertiesService.Instance.ShowPoints;
			chkLines.Checked = PropertiesService.Instance.ShowLines;
			chkTris.Checked = PropertiesService.Instance.ShowTris;
			chkQuads.Checked = PropertiesService.Instance.ShowQuads;
			chkPolys.Checked = PropertiesService.Instance.ShowPolys;
			chkTesselate.Checked = PropertiesService.Instance.Tesselate;

			// The six subscriptions follow the value loading above, so setting Checked there
			// raises no refresh.
			chkPoints.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkLines.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkTris.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkQuads.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkPolys.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
			chkTesselate.CheckedChanged += new EventHandler( OnObjectRefreshRequired );
		}

		/// <summary>
		/// Save the values shown in the UI back to the current properties.
		/// </summary>
		public void SaveProperties()
		{
			PropertiesService.Instance.ShowPoints = chkPoints.Checked;
			PropertiesService.Instance.ShowLines = chkLines.Checked;
			PropertiesService.Instance.ShowTris = chkTris.Checked;
			PropertiesService.Instance.ShowQuads = chkQuads.Checked;
			PropertiesService.Instance.ShowPolys = chkPolys.Checked;
			// Nothing is written unless the container calls this, so cancelling the dialog leaves
			// every flag as it was.
			PropertiesService.Instance.Tesselate = chkTesselate.Checked;
		}

		/// <summary>
		/// Returns the title of this page to display as an item in the tree.
		/// </summary>
		/// <returns>the title of this page to display as an item in the tree.</returns>
		public string GetTitle()
		{
			// This text is the page's entry in the container's list.
			return "Polygon";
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
			// Only sets a flag on the container and leaves the loaded object as it is.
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
			this.chkPoints = new System.Windows.Forms.CheckBox();
			this.chkLines = new System.Windows.Forms.CheckBox();
			this.chkTris = new System.Windows.Forms.CheckBox();
			this.chkQuads = new System.Windows.Forms.CheckBox();
			this.chkPolys = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkTesselate = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkPoints);
			this.groupBox1.Controls.Add(this.chkLines);
			this.groupBox1.Controls.Add(this.chkTris);
			this.groupBox1.Controls.Add(this.chkQuads);
			this.groupBox1.Controls.Add(this.chkPolys);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 152);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Show polygons";
			// 
			// chkPoints
			// 
			this.chkPoints.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPoints.Location = new System.Drawing.Point(16, 24);
			this.chkPoints.Name = "chkPoints";
			this.chkPoints.Size = new System.Drawing.Size(288, 24);
			this.chkPoints.TabIndex = 0;
			this.chkPoints.Text = "Points (1-point polygons)";
			// 
			// chkLines
			// 
			this.chkLines.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkLines.Location = new System.Drawing.Point(16, 48);
			this.chkLines.Name = "chkLines";
			this.chkLines.Size = new System.Drawing.Size(288, 24);
			this.chkLines.TabIndex = 1;
			this.chkLines.Text = "Lines (2-point polygons)";
			// 
			// chkTris
			// 
			this.chkTris.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkTris.Location = new System.Drawing.Point(16, 72);
			this.chkTris.Name = "chkTris";
			this.chkTris.Size = new System.Drawing.Size(288, 24);
			this.chkTris.TabIndex = 2;
			this.chkTris.Text = "Triangles";
			// 
			// chkQuads
			// 
			this.chkQuads.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkQuads.Location = new System.Drawing.Point(16, 96);
			this.chkQuads.Name = "chkQuads";
			this.chkQuads.Size = new System.Drawing.Size(288, 24);
			this.chkQuads.TabIndex = 3;
			this.chkQuads.Text = "Quads";
			// 
			// chkPolys
			// 
			this.chkPolys.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkPolys.Location = new System.Drawing.Point(16, 120);
			this.chkPolys.Name = "chkPolys";
			this.chkPolys.Size = new System.Drawing.Size(288, 24);
			this.chkPolys.TabIndex = 4;
			this.chkPolys.Text = "Polygons of more than four points";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkTesselate);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox2.Location = new System.Drawing.Point(8, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 56);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Concave polygons";
			// 
			// chkTesselate
			// 
			this.chkTesselate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkTesselate.Location = new System.Drawing.Point(16, 24);
			this.chkTesselate.Name = "chkTesselate";
			this.chkTesselate.Size = new System.Drawing.Size(288, 24);
			this.chkTesselate.TabIndex = 0;
			this.chkTesselate.Text = "Tesselate concave polygons";
			// 
			// PolygonProperties
			// 
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "PolygonProperties";
			this.Size = new System.Drawing.Size(336, 272);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
