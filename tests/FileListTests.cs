/*
 * Checks that the open file list steps with PageDown and PageUp and wraps at both ends, whether it
 * comes from one file's folder or from dropped files and folders.
 */
using System.IO;
using System.Windows.Forms;
using WELNEDEX;
using Xunit;

namespace BELVONOR.Tests
{
	public class FileListTests
	{
		[Fact]
		public void PageDownAndUpStepThroughTheFolderWrapping()
		{
			string folder = Gui.Folder("cube.lwo", "star.lwo", "twolayer.lwo");
			// The expected titles follow the order Directory.GetFiles returns.
			string[] files = Directory.GetFiles(folder, "*.lwo");
			using (BELVONORForm form = Gui.Start(files[1]))
			{
				Gui.Key(form, Keys.PageDown);
				Assert.Equal("WELNEDEX - " + Gui.Short(files[2]), form.Text);
				// From the third file PageDown wraps to the first; two PageUps then wrap to the
				// third and step back to the second.
				Gui.Key(form, Keys.PageDown);
				Assert.Equal("WELNEDEX - " + Gui.Short(files[0]), form.Text);
				Gui.Key(form, Keys.PageUp);
				Gui.Key(form, Keys.PageUp);
				Assert.Equal("WELNEDEX - " + Gui.Short(files[1]), form.Text);
			}
		}

		[Fact]
		public void DroppedFilesAndFoldersMakeTheList()
		{
			string folder = Gui.Folder("cube.lwo", "star.lwo");
			string single = Path.Combine(Gui.Folder("twolayer.lwo"), "twolayer.lwo");
			string[] inFolder = Directory.GetFiles(folder, "*.lwo");
			using (BELVONORForm form = Gui.Start())
			{
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { single, folder });
				// The list becomes the single file, then the folder's files; PageUp from the
				// folder's first file reaches the single file, and the next PageUp wraps to the
				// folder's last.
				Gui.Call(form, "OnDragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				Gui.Pump();
				Assert.Equal("WELNEDEX - " + Gui.Short(single), form.Text);
				Gui.Key(form, Keys.PageDown);
				Assert.Equal("WELNEDEX - " + Gui.Short(inFolder[0]), form.Text);
				Gui.Key(form, Keys.PageUp);
				Gui.Key(form, Keys.PageUp);
				Assert.Equal("WELNEDEX - " + Gui.Short(inFolder[1]), form.Text);
			}
		}
	}
}
