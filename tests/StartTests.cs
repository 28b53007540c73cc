/*
 * Checks how the main form starts. Given an object, it draws the object, names it in the title and
 * status bar, and the .lwo extension is registered. With no object it shows the background and
 * stores the default lights. The window's bounds and maximised state are kept in the registry from
 * one start to the next.
 */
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
				Assert.Equal("WELNEDEX - " + Gui.Short(cube), form.Text);
				Assert.Equal("Displaying 1 Layer with 8 Points, 6 Polygons and 1 Surfaces.", Gui.Status(form));
				foreach (string menu in new[] { "File", "Tools", "Render", "Lighting", "Help" })
					Gui.Menu(form, menu);
				Color centre = Gui.Centre(form);
				// The sample cube is red, so strong red with weak green and blue at the centre
				// means the cube is drawn there.
				Assert.True(centre.R > 150 && centre.G < 80 && centre.B < 80, "red cube at the centre: " + centre);
				Assert.Equal(Gui.Background, Gui.Corner(form));
				Assert.Equal("WELNEDEX.Document", Registry.ClassesRoot.OpenSubKey(".lwo").GetValue(null));
			}
		}

		[Fact]
		public void FirstStartWithoutAnObjectShowsTheBackgroundAndStoresTheLights()
		{
			using (BELVONORForm form = Gui.Start())
			{
				Assert.Equal("WELNEDEX", form.Text);
				Assert.Equal("Ready.", Gui.Status(form));
				Assert.Equal(Gui.Background, Gui.Shown(form, form.Renderer.Width - 3, form.Renderer.Height - 3));
				LightInfo light = new LightInfo();
				Assert.True(light.DeserialiseFromRegistry("Light0"));
				Assert.True(light.Active && light.Position.Z > 0, "light 1 on, in front");
				// Buttons 17 and 18 follow lights 1 and 2, as the lighting test shows; 19 and 20
				// must stay up.
				Assert.True(Gui.Pushed(form, 17) && Gui.Pushed(form, 18) && !Gui.Pushed(form, 19) && !Gui.Pushed(form, 20));
			}
		}

		[Fact]
		public void ClosingKeepsTheWindowForTheNextStart()
		{
			Rectangle bounds = new Rectangle(60, 50, 640, 520);
			using (BELVONORForm form = Gui.Start())
			{
				form.Bounds = bounds;
				Gui.Pump();
				// The bounds are read back after pumping, so the comparison uses what the window
				// actually took.
				bounds = form.Bounds;
				form.Close();
			}
			using (BELVONORForm form = Gui.Restart())
			{
				Assert.Equal(bounds.Size, form.Size);
				Assert.Equal(bounds.Location, form.Location);
				Assert.NotEqual(FormWindowState.Maximized, form.WindowState);
				Gui.Click(form, "File", "Exit");
			}
			// Exiting from a normal window stores Maximised as false; the default of true passed
			// here would show through if nothing had been stored.
			Assert.False(RegistryService.Instance.GetBoolean("Main", "Maximised", true));

			// Xvfb has no window manager to maximise a window: a maximised close leaves this
			RegistryService.Instance.PutBoolean("Main", "Maximised", true);
			// Constructing the form is enough to see the stored maximised flag taken up.
			using (BELVONORForm form = new BELVONORForm(new string[0]))
				Assert.Equal(FormWindowState.Maximized, form.WindowState);
		}
	}
}
