// Stand-in for the Crownwood Magic library, which no package registry serves:
// the commands of a menu bar or submenu, kept as the items that show them.
using System.Windows.Forms;

namespace Crownwood.Magic.Menus
{
	public class MenuCommandCollection
	{
		private ToolStripItemCollection m_items;

		internal MenuCommandCollection(ToolStripItemCollection items)
		{
			m_items = items;
		}

		public void Add(MenuCommand command)
		{
			m_items.Add(command.CreateItem());
		}

		public void Clear()
		{
			m_items.Clear();
		}
	}
}
