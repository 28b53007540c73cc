using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELNEDEX.Properties
{
	/// <summary>
	/// The preferences dialog: the title of each page in a list, the chosen page beside it.
	/// </summary>
	public sealed class PropertiesContainerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lstPages;
		private System.Windows.Forms.Panel panelPage;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private ArrayList m_pages = new ArrayList();

		/// <summary>
		/// Set by a page whose changes need the loaded object to be read again.
		/// </summary>
		public bool RefreshLoadedItem = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PropertiesContainerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Add a page to the dialog, showing the current properties.
		/// </summary>
		/// <param name="page">the page to add; it must be a control.</param>
		public void AddPropertiesPage( IPropertiesPage page )
		{
			page.SetContainer( this );
			page.InitProperties();
			m_pages.Add( page );

			Control pageControl = (Control) page;
			pageControl.Visible = false;
			panelPage.Controls.Add( pageControl );
			lstPages.Items.Add( page.GetTitle() );
			if( lstPages.SelectedIndex == -1 )
				lstPages.SelectedIndex = 0;
		}

		private void OnPageSelected( object sender, EventArgs e )
		{
			for( int i = 0; i < m_pages.Count; i++ )
				((Control) m_pages[ i ]).Visible = ( i == lstPages.SelectedIndex );
		}

		private void OnOKClick( object sender, EventArgs e )
		{
			foreach( IPropertiesPage page in m_pages )
				page.SaveProperties();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstPages = new System.Windows.Forms.ListBox();
			this.panelPage = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstPages
			// 
			this.lstPages.IntegralHeight = false;
			this.lstPages.Location = new System.Drawing.Point(8, 8);
			this.lstPages.Name = "lstPages";
			this.lstPages.Size = new System.Drawing.Size(112, 272);
			this.lstPages.TabIndex = 0;
			this.lstPages.SelectedIndexChanged += new System.EventHandler(this.OnPageSelected);
			// 
			// panelPage
			// 
			this.panelPage.Location = new System.Drawing.Point(128, 8);
			this.panelPage.Name = "panelPage";
			this.panelPage.Size = new System.Drawing.Size(336, 272);
			this.panelPage.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(304, 288);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.OnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(388, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// PropertiesContainerForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 320);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelPage);
			this.Controls.Add(this.lstPages);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertiesContainerForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preferences";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
