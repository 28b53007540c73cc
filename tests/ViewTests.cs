/*
 * Drives the rendered view and checks it through screen pixels and renderer state. The tests cover
 * display modes and render toggles from menus, shortcuts and toolbar buttons, turning, moving and
 * scaling by keys and mouse, hiding layers with number keys, filling concave polygons, live
 * lighting changes and saving the view as an image. Several tests restart the form to check that a
 * choice was stored. Pixels are judged by the sample's red colour or by equality with the
 * background, so exact shading does not matter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;
using WELNEDEX;
using WELNEDEX.Services;
using Xunit;

namespace BELVONOR.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// Treats a colour as the sample's red surface when red dominates: 200,40,40 passes, while
		/// 120,40,40 and 200,90,40 fail.
		/// </summary>
		static bool Red(Color c)
		{
			return c.R > 150 && c.G < 80 && c.B < 80;
		}

		[Fact]
		public void DisplayModesChangeThePictureAndAreRemembered()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("cube.lwo")))
			{
				// Buttons 5, 6, 9 and 10 work as a group: choosing a mode pushes its button and
				// raises the previous one.
				Assert.True(Gui.Pushed(form, 9), "flat shaded at first");
				Gui.Click(form, "Render", "Modes", "Points");
				// Drawn as points alone, the cube leaves the centre of its face empty.
				Assert.Equal(Gui.Background, Gui.Centre(form));
				Assert.True(Gui.Pushed(form, 5) && !Gui.Pushed(form, 9));

				Gui.Shortcut(form, Keys.Control | Keys.G);
				Assert.True(Red(Gui.Centre(form)));
				Assert.True(Gui.Pushed(form, 10) && !Gui.Pushed(form, 5));

				Gui.Button(form, 6);	// wireframe
				Assert.Equal(Gui.Background, Gui.Centre(form));
				Assert.True(Gui.Pushed(form, 6) && !Gui.Pushed(form, 10));
			}
			using (BELVONORForm form = Gui.Restart(Gui.Data("cube.lwo")))
			{
				// The restarted form comes back in wireframe, the last mode chosen.
				Assert.Equal(DisplayMode.Wireframe, form.Renderer.DisplayMode);
				Assert.True(Gui.Pushed(form, 6));
			}
		}

		[Fact]
		public void RenderTogglesChangeTheViewAndAreRemembered()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("cube.lwo")))
			{
				// the sample cube's faces look inwards: back faces hide its lit inside
				Gui.Click(form, "Render", "Show Back Faces");
				// Drawing back faces shows the cube's inner sides, so the centre stops being red;
				// toggling again brings the red back.
				Assert.False(Red(Gui.Centre(form)));
				Assert.True(Gui.Pushed(form, 13) && PropertiesService.Instance.BackFaces);
				Gui.Button(form, 13);
				Assert.True(Red(Gui.Centre(form)));
				Gui.Shortcut(form, Keys.Control | Keys.B);
				Assert.True(Gui.Pushed(form, 13) && !Red(Gui.Centre(form)));

				// Transparency is compared with its starting value, because that value may be
				// either state.
				bool transparency = PropertiesService.Instance.Transparency;
				Gui.Shortcut(form, Keys.Control | Keys.T);
				Assert.Equal(!transparency, PropertiesService.Instance.Transparency);
				Assert.Equal(!transparency, Gui.Pushed(form, 12));

				Gui.Answer(() => Gui.Click(form, "Render", "Background Color"), Gui.Accept);
				Assert.Equal(Color.FromArgb(169, 169, 169), Gui.Corner(form));
			}
			using (BELVONORForm form = Gui.Restart())
				Assert.Equal(Color.FromArgb(169, 169, 169), Gui.Corner(form));
		}

		[Fact]
		public void KeysTurnAndScaleTheObjectBySteps()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("cube.lwo")))
			{
				byte[] start = Gui.Picture(form);
				PropertiesService.Instance.KeyRotation = 30;
				PropertiesService.Instance.KeyScaling = 2f;
				Gui.Key(form, Keys.Up);
				Gui.Key(form, Keys.Right);
				// With 30 degree steps, Up gives -30 about X, and Right adds 30 to the starting Y
				// of 180, giving 210.
				Assert.Equal(-30f, form.Renderer.Rotation.X);
				Assert.Equal(210f, form.Renderer.Rotation.Y);
				// Comma divides the scale by the step of 2, giving 0.5; two periods then multiply
				// it up to 2.
				Gui.Key(form, Keys.Oemcomma);
				Assert.Equal(0.5f, form.Renderer.Scaling);
				Gui.Key(form, Keys.OemPeriod);
				Gui.Key(form, Keys.OemPeriod);
				Assert.Equal(2f, form.Renderer.Scaling);
				Assert.NotEqual(start, Gui.Picture(form));

				// Space restores the view, so the picture matches the first one byte for byte.
				Gui.Key(form, Keys.Space);
				Assert.Equal(start, Gui.Picture(form));
			}
		}

		[Fact]
		public void TheMouseMovesTurnsRollsAndScalesTheObject()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("cube.lwo")))
			{
				BELVONORRenderer view = form.Renderer;
				// A point 110 pixels right of centre lies off the cube until the left drag moves
				// the cube over it.
				int right = view.Width / 2 + 110;
				Assert.Equal(Gui.Background, Gui.Pixel(form, right, view.Height / 2));
				Gui.Mouse(form, "Down", MouseButtons.Left, 100, 100, 0);
				Gui.Mouse(form, "Move", MouseButtons.Left, 175, 100, 0);
				Gui.Mouse(form, "Up", MouseButtons.Left, 175, 100, 0);
				Assert.Equal(10f, view.Position.X);		// 75 pixels at 7.5 a unit
				Assert.NotEqual(Gui.Background, Gui.Pixel(form, right, view.Height / 2));

				Gui.Mouse(form, "Down", MouseButtons.Right, 100, 100, 0);
				Gui.Mouse(form, "Move", MouseButtons.Right, 110, 120, 0);
				// The right drag turns half a degree per pixel: 20 pixels down gives 10 about X,
				// and 10 across adds 5 to the Y of 180.
				Assert.Equal(new[] { 10f, 185f }, new[] { view.Rotation.X, view.Rotation.Y });
				Gui.Mouse(form, "Down", MouseButtons.Left, 110, 120, 0);
				Gui.Mouse(form, "Move", MouseButtons.Left | MouseButtons.Right, 100, 120, 0);
				// With both buttons held, moving 10 pixels left rolls the object 5 degrees about
				// Z.
				Assert.Equal(5f, view.Rotation.Z);
				Gui.Mouse(form, "Up", MouseButtons.Left, 100, 120, 0);
				Gui.Mouse(form, "Up", MouseButtons.Right, 100, 120, 0);

				Gui.Mouse(form, "Wheel", MouseButtons.None, 100, 120, -200);
				// A wheel delta of -200 halves the scale from 1 to 0.5.
				Assert.Equal(0.5f, view.Scaling);

				Gui.Button(form, 3);	// reset
				Assert.Equal(new[] { 0f, 0f, 1f }, new[] { view.Position.X, view.Rotation.X, view.Scaling });
				Assert.Equal(Gui.Background, Gui.Pixel(form, right, view.Height / 2));
			}
		}

		[Fact]
		public void NumberKeysHideAndShowLayers()
		{
			using (BELVONORForm form = Gui.Start())
			{
				// The extra list makes the object's display list numbers differ from the first
				// ones, and deleting it later must leave the layer drawn.
				int other = Gl.glGenLists(1);	// a display list made before the object's
				form.LoadFile(Gui.Data("twolayer.lwo"), false);
				// the cube of layer 1 stands left of the centre
				int x = form.Renderer.Width / 2 - 60, y = form.Renderer.Height / 2 + 10;
				Assert.True(Red(Gui.Pixel(form, x, y)));
				// D1 toggles layer 1: the first press hides the cube and the second shows it
				// again.
				Gui.Key(form, Keys.D1);
				Assert.Equal(Gui.Background, Gui.Pixel(form, x, y));
				Gui.Key(form, Keys.D1);
				Assert.True(Red(Gui.Pixel(form, x, y)));
				Gl.glDeleteLists(other, 1);
				Assert.True(Red(Gui.Pixel(form, x, y)));
			}
		}

		[Fact]
		public void ConcavePolygonsAreFilledAroundTheirNotches()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("star.lwo")))
			{
				Assert.Equal("Displaying 1 Layer with 13 Points, 3 Polygons and 1 Surfaces.", Gui.Status(form));
				int cx = form.Renderer.Width / 2, cy = form.Renderer.Height / 2;
				Assert.NotEqual(Gui.Background, Gui.Pixel(form, cx, cy));
				// between two tips of the star, inside its convex hull
				Assert.Equal(Gui.Background, Gui.Pixel(form, cx + 19, cy - 11));

				// a quad seen edge-on, then a star listed from a notch and a triangle side by side in one plane: both lit alike
				float[] points = new float[51];
				for (int i = 0; i < 10; i++)
				{
					// Ten points at 36 degree steps from the top alternate between radius 3 for
					// tips and 1.2 for notches, shifted 4 units left at z zero.
					double angle = -i * Math.PI / 5 + Math.PI / 2, radius = i % 2 == 0 ? 3 : 1.2;
					points[3 * i] = (float)(Math.Cos(angle) * radius) - 4;
					points[3 * i + 1] = (float)(Math.Sin(angle) * radius);
				}
				// Points 10 to 12 make a triangle right of centre, and points 13 to 16 a quad
				// lying in the plane x = 0.
				new float[] { 1.147f, -2.427f, 0, 4, 3, 0, 6.853f, -2.427f, 0, 0, -1, -1, 0, -1, 1, 0, 1, 1, 0, 1, -1 }.CopyTo(points, 30);
				// The star polygon starts at point 1, a notch, rather than at a tip.
				int[][] polygons = { new[] { 13, 14, 15, 16 }, new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0 }, new[] { 10, 11, 12 } };
				form.LoadFile(Lwo.Object(points, polygons, new[] { 0, 0, 0 }), false);
				// Pixels 45 left and right of centre fall on the star and the triangle, and their
				// red values must agree within 3.
				Color left = Gui.Pixel(form, cx - 45, cy), right = Gui.Shown(form, cx + 45, cy);
				Assert.NotEqual(Gui.Background, left);
				Assert.InRange(right.R, left.R - 3, left.R + 3);

				// a line and a point on a surface the object does not have
				Assert.Null(Gui.Answer(() => form.LoadFile(Lwo.Object(points, new[] { new[] { 0, 2 }, new[] { 4 } }, new[] { 5, 5 }), false), Gui.Close));
			}
		}

		[Fact]
		public void LightsChangeTheLightingAtOnce()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("cube.lwo")))
			{
				Color lit = Gui.Centre(form);
				Gui.Click(form, "Lighting", "Toggle Light 1");
				Color dimmed = Gui.Centre(form);
				// Turning light 1 off darkens the red; its toolbar button then brings the centre
				// back to within 3 of the lit value.
				Assert.True(dimmed.R < lit.R, lit + " " + dimmed);
				Assert.False(Gui.Pushed(form, 17));
				Gui.Button(form, 17);
				Assert.True(Gui.Pushed(form, 17));
				Assert.InRange(Gui.Centre(form).R, lit.R - 3, lit.R + 3);

				// The centre is sampled while the dialog is still open, to show that changes apply
				// before OK.
				Color inDialog = lit;
				Gui.Answer(() => Gui.Shortcut(form, Keys.Control | Keys.L), delegate(Form dialog)
				{
					Gui.Find<RadioButton>(dialog, "Light 2").Checked = true;
					Gui.Find<CheckBox>(dialog, "Light 2").Checked = false;
					Gui.Field<TrackBar>(dialog, "trackIntensity").Value = 100;
					inDialog = Gui.Centre(form);
					Gui.Accept(dialog);
				});
				Assert.NotEqual(lit, inDialog);
				Assert.False(Gui.Pushed(form, 18));
				LightInfo light = new LightInfo();
				light.DeserialiseFromRegistry("Light1");
				// The track bar value of 100 is read back from the registry as an intensity of 1.
				Assert.Equal(1f, light.Intensity);
				Assert.False(light.Active);
			}
		}

		[Fact]
		public void SaveAsImageWritesTheShownPicture()
		{
			string folder = Gui.Folder("cube.lwo");
			string image = Path.Combine(folder, "view.png");
			using (BELVONORForm form = Gui.Start())
			{
				// Before any object is loaded, Answer must return null for this command.
				Assert.Null(Gui.Answer(() => Gui.Click(form, "File", "Save As Image..."), Gui.Close));

				form.LoadFile(Path.Combine(folder, "cube.lwo"), false);
				Color centre = Gui.Centre(form);
				Gui.Answer(() => Gui.Shortcut(form, Keys.Control | Keys.S), Gui.FileName(image));
				using (Bitmap saved = new Bitmap(image))
				{
					// The saved picture matches the view: the same size, the same centre pixel and
					// the background near the corner.
					Assert.Equal(form.Renderer.Size, saved.Size);
					Assert.Equal(centre.ToArgb(), saved.GetPixel(saved.Width / 2, saved.Height / 2).ToArgb());
					Assert.Equal(Gui.Background.ToArgb(), saved.GetPixel(3, 3).ToArgb());
				}

				// an object whose name has no extension
				File.Copy(Path.Combine(folder, "cube.lwo"), Path.Combine(folder, "cube"));
				// An object whose name has no extension must still be saved under the file name
				// given in the dialog, here a bitmap.
				form.LoadFile(Path.Combine(folder, "cube"), false);
				Gui.Answer(() => Gui.Shortcut(form, Keys.Control | Keys.S), Gui.FileName(Path.Combine(folder, "plain.bmp")));
				Assert.True(File.Exists(Path.Combine(folder, "plain.bmp")));
			}
		}
	}
}
