// Stand-in for the Crownwood Magic library, which no package registry serves:
// only the enums that the WELNEDEX viewer sets.
namespace Crownwood.Magic.Common
{
	public enum VisualStyle
	{
		IDE
	}
}

namespace Crownwood.Magic.Menus
{
	public enum Animation
	{
		System
	}

	public enum Direction
	{
		Horizontal
	}
}
