// Stand-in for the Crownwood Magic library, which no package registry serves:
// the menu bar of a form, built on Windows Forms' own MenuStrip.
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Common;

namespace Crownwood.Magic.Menus
{
	public class MenuControl : MenuStrip
	{
		private MenuCommandCollection m_commands;

		public MenuControl()
		{
			m_commands = new MenuCommandCollection(Items);
		}

		public Animation AnimateStyle { get; set; }
		public int AnimateTime { get; set; }
		public Direction Direction { get; set; }
		public Color HighlightTextColor { get; set; }
		public VisualStyle Style { get; set; }

		public MenuCommandCollection MenuCommands
		{
			get { return m_commands; }
		}
	}
}
