/*
 * Exercises the File menu's Recent Files list through the main form. Loading objects puts their
 * shortened names at the top of the list, and clicking an entry reopens it and moves it back to
 * the top. An empty list greys the menu, failed loads stay out of it, and Ctrl+O opens a chosen
 * object. The list is checked both in the menu's drop-down items and in the stored MRU registry
 * value, so state carries from one test to the next through the registry and the MRU service.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using WELNEDEX;
using WELNEDEX.Services;
using Xunit;

namespace BELVONOR.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Returns the text of every Recent Files entry in menu order, so callers can compare the
		/// newest entries with Take.
		/// </summary>
		static string[] Recent(BELVONORForm form)
		{
			return Gui.Menu(form, "File", "Recent Files").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
		}

		[Fact]
		public void RecentFilesListsLoadedObjectsNewestFirstAndReopensThem()
		{
			string cube = Gui.Data("cube.lwo"), star = Gui.Data("star.lwo");
			using (BELVONORForm form = Gui.Start())
			{
				form.LoadFile(cube, false);
				form.LoadFile(star, false);
				// The file loaded last comes first: star was loaded after cube.
				Assert.Equal(new[] { Gui.Short(star), Gui.Short(cube) }, Recent(form).Take(2));
				Assert.True(Gui.Menu(form, "File", "Recent Files").Enabled);

				// Reopening cube from the menu makes it the newest entry again, which swaps the
				// first two entries.
				Gui.Click(form, "File", "Recent Files", Gui.Short(cube));
				Assert.Equal("WELNEDEX - " + Gui.Short(cube), form.Text);
				Assert.Equal(new[] { Gui.Short(cube), Gui.Short(star) }, Recent(form).Take(2));
			}
			// Once the form is disposed, the stored list holds full paths rather than the
			// shortened menu texts, in the same newest-first order.
			Assert.Equal(new[] { cube, star }, RegistryService.Instance.GetStringArray("MRU", "Files").Take(2));

			// a long path shortened by folders on both sides of its longest folder
			string deep = "/aaaa/" + new string('p', 31) + "/b/" + new string('q', 30) + "/" + new string('c', 36) + ".lwo";
			// The path is 6 + 31 + 3 + 30 + 1 + 36 + 4 = 111 characters long, so the shortened
			// name has to drop folders to fit within 64.
			Assert.True(Gui.Short(deep).Length <= 64, Gui.Short(deep));
		}

		[Fact]
		public void RecentFilesIsGreyedWhenEmpty()
		{
			using (BELVONORForm form = Gui.Start())
			{
				// Empties the service's list one entry at a time, iterating over a copy taken with
				// ToArray.
				foreach (string file in Gui.Field<ArrayList>(MRUFileListService.Instance, "m_MRUlist").ToArray())
					MRUFileListService.Instance.RemoveFile(file);
				Assert.Empty(Recent(form));
				Assert.False(Gui.Menu(form, "File", "Recent Files").Enabled);
			}
		}

		[Fact]
		public void LoadErrorsAreReportedAndTheProgramGoesOn()
		{
			string notIff = Gui.Data("notiff.lwo"), picture = Gui.Data("picture.lwo");
			using (BELVONORForm form = Gui.Start())
			{
				// The message is read from the box that the failed load raises, and the box is
				// closed; the status bar and the recent list must then show no trace of the file.
				string message = Gui.Answer(() => form.LoadFile(notIff, false), Gui.Close);
				Assert.Equal("Load Error: Error reading object file: File is not in expected format!", message);
				Assert.Equal("Error during load of object file.", Gui.Status(form));
				Assert.DoesNotContain(Gui.Short(notIff), Recent(form));

				Assert.Equal("Error: Unknown file type", Gui.Answer(() => form.LoadFile(picture, false), Gui.Close));
				Assert.DoesNotContain(Gui.Short(picture), Recent(form));

				// A good load after two failures shows that the form still works.
				form.LoadFile(Gui.Data("cube.lwo"), false);
				Assert.StartsWith("Displaying 1 Layer", Gui.Status(form));
			}
		}

		[Fact]
		public void FileOpenLoadsTheChosenObject()
		{
			string twoLayer = System.IO.Path.Combine(Gui.Folder("twolayer.lwo"), "twolayer.lwo");
			using (BELVONORForm form = Gui.Start())
			{
				// Ctrl+O is answered with the path of a two-layer object that sits in its own
				// folder.
				Gui.Answer(() => Gui.Shortcut(form, Keys.Control | Keys.O), Gui.FileName(twoLayer));
				Assert.Equal("WELNEDEX - " + Gui.Short(twoLayer), form.Text);
				Assert.Equal("Displaying 2 Layers with 13 Points, 11 Polygons and 2 Surfaces.", Gui.Status(form));
			}
		}
	}
}
