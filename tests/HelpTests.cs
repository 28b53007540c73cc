/*
 * Opens both Help items and checks what each modal window shows, closing the instructions box and
 * accepting the About dialog.
 */
using WELNEDEX;
using Xunit;

namespace BELVONOR.Tests
{
	public class HelpTests
	{
		[Fact]
		public void HelpShowsTheInstructionsAndTheAboutDialog()
		{
			using (BELVONORForm form = Gui.Start())
			{
				// Answer joins the title and the message text with ": ", so one check covers both.
				string instructions = Gui.Answer(() => Gui.Click(form, "Help", "Instructions"), Gui.Close);
				Assert.StartsWith("Using WELNEDEX...: Welcome to the WELNEDEX object viewer!", instructions);

				string label = null;
				string about = Gui.Answer(() => Gui.Click(form, "Help", "About WELNEDEX"), delegate(System.Windows.Forms.Form dialog)
				{
					label = Gui.Find<System.Windows.Forms.Label>(dialog, "WELNEDEX").Text;
					Gui.Accept(dialog);
				});
				Assert.Equal("About WELNEDEX", about);
				Assert.Equal("WELNEDEX", label);
			}
		}
	}
}
