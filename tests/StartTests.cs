using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using WELNEDEX;
using WELNEDEX.Services;
using Xunit;

namespace BELVONOR.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartWithAnObjectShowsItInTheWindow()
		{
			string cube = Gui.Data("cube.lwo");
			using (BELVONORForm form = Gui.Start(cube))
			{
				Assert.Equal("WELNEDEX - " + cube, form.Text);
				Assert.Equal("Displaying 1 Layer with 8 Points, 6 Polygons and 1 Surfaces.", Gui.Field<StatusBar>(form, "statusBar").Text);
				foreach (string menu in new[] { "File", "Tools", "Render", "Lighting", "Help" })
					Gui.Menu(form, menu);
				Color centre = Gui.Centre(form);
				Assert.True(centre.R > 150 && centre.G < 80 && centre.B < 80, "red cube at the centre: " + centre);
				Assert.Equal(Color.FromArgb(128, 128, 128), Gui.Pixel(form, 3, 3));
				Assert.Equal("WELNEDEX.Document", Registry.ClassesRoot.OpenSubKey(".lwo").GetValue(null));
			}
		}
	}
}
