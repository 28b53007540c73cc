// Stand-in for the Crownwood Magic library, which no package registry serves:
// a menu command, shown as a ToolStripMenuItem; "-" is a separator.
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Menus
{
	public class MenuCommand
	{
		private ToolStripMenuItem m_item;
		private MenuCommandCollection m_commands;
		private EventHandler m_handler;

		public MenuCommand(string text) : this(text, null, -1, Shortcut.None, null)
		{
		}

		public MenuCommand(string text, EventHandler clickHandler) : this(text, null, -1, Shortcut.None, clickHandler)
		{
		}

		public MenuCommand(string text, ImageList imageList, int imageIndex, EventHandler clickHandler)
			: this(text, imageList, imageIndex, Shortcut.None, clickHandler)
		{
		}

		public MenuCommand(string text, ImageList imageList, int imageIndex, Shortcut shortcut, EventHandler clickHandler)
		{
			m_item = new ToolStripMenuItem(text);
			if (imageList != null && imageIndex >= 0 && imageIndex < imageList.Images.Count)
				m_item.Image = imageList.Images[imageIndex];
			m_item.ShortcutKeys = (Keys)shortcut;
			m_handler = clickHandler;
			m_item.Click += new EventHandler(OnClick);
			m_commands = new MenuCommandCollection(m_item.DropDownItems);
		}

		public MenuCommandCollection MenuCommands
		{
			get { return m_commands; }
		}

		public object Tag { get; set; }

		public bool Enabled
		{
			get { return m_item.Enabled; }
			set { m_item.Enabled = value; }
		}

		internal ToolStripItem CreateItem()
		{
			// one command may stand in several menus only as a separator
			if (m_item.Text == "-")
				return new ToolStripSeparator();
			return m_item;
		}

		private void OnClick(object sender, EventArgs e)
		{
			if (m_handler == null)
				return;

			m_handler(this, e);

			// a dialog shown from a menu leaves the window without the keyboard
			ToolStripItem top = m_item;
			while (top.OwnerItem != null)
				top = top.OwnerItem;
			Form form = top.Owner != null ? top.Owner.FindForm() : null;
			if (form != null && !form.ContainsFocus && form.ActiveControl != null)
				form.ActiveControl.Focus();
		}
	}
}
