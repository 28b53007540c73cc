/*
 * Checks the Preferences dialog with its General, Polygon and Detail pages. OK writes each page's
 * settings to the properties service and reloads the shown object when a geometry setting changed,
 * while Cancel leaves the stored values as they were. Dialog builds the same dialog without the
 * main form, so its pages can be tested directly, and Page switches between them through the
 * dialog's page list. Fresh is called before the stand-alone tests so their assertions start from
 * the same settings.
 */
using System.Windows.Forms;
using WELNEDEX;
using WELNEDEX.Properties;
using WELNEDEX.Services;
using Xunit;

namespace BELVONOR.Tests
{
	public class PreferencesTests
	{
		/// <summary>
		/// Shows the dialog without blocking and pumps messages once, so its controls exist before
		/// tests look them up.
		/// </summary>
		static PropertiesContainerForm Dialog()
		{
			PropertiesContainerForm dialog = new PropertiesContainerForm();
			dialog.AddPropertiesPage(new GeneralProperties());
			dialog.AddPropertiesPage(new PolygonProperties());
			dialog.AddPropertiesPage(new DetailProperties());
			dialog.Show();
			Gui.Pump();
			return dialog;
		}

		/// <summary>
		/// Picks a page by selecting its title in the first list box found in the dialog, then
		/// pumps so that page is shown.
		/// </summary>
		static void Page(Form dialog, string title)
		{
			ListBox pages = Gui.Find<ListBox>(dialog, null);
			pages.SelectedItem = title;
			Gui.Pump();
		}

		[Fact]
		public void OkStoresThePagesAndReloadsTheObject()
		{
			using (BELVONORForm form = Gui.Start(Gui.Data("patchcube.lwo")))
			{
				Assert.Equal("Displaying 1 Layer with 26 Points, 24 Polygons and 1 Surfaces.", Gui.Status(form));
				string[] titles = null;
				// The dialog opened from the menu is modal, so its pages are changed inside the
				// answer callback before OK is pressed.
				Gui.Answer(() => Gui.Click(form, "Tools", "Preferences..."), delegate(Form dialog)
				{
					ListBox pages = Gui.Find<ListBox>(dialog, null);
					titles = new[] { (string)pages.Items[0], (string)pages.Items[1], (string)pages.Items[2] };
					Page(dialog, "Detail");
					// Choosing the item at index 1 in this combo gives the patch level of 2
					// asserted after OK.
					Gui.Find<ComboBox>(dialog, "Low").SelectedIndex = 1;
					Page(dialog, "Polygon");
					Gui.Find<CheckBox>(dialog, "Quads").Checked = false;
					Gui.Accept(dialog);
				});
				Assert.Equal(new[] { "General", "Polygon", "Detail" }, titles);
				Assert.Equal(2, PropertiesService.Instance.PatchLevel);
				Assert.False(PropertiesService.Instance.ShowQuads);
				// The higher patch level takes the patch cube from 26 points and 24 polygons to 98
				// and 96, which shows the object was reloaded.
				Assert.Equal("Displaying 1 Layer with 98 Points, 96 Polygons and 1 Surfaces.", Gui.Status(form));
				Assert.Equal(Gui.Background, Gui.Centre(form));	// its quads are hidden
			}
		}

		[Fact]
		public void OnlyGeometryChangesAskForAReload()
		{
			Gui.Fresh();
			using (PropertiesContainerForm dialog = Dialog())
			{
				Gui.Find<NumericUpDown>(dialog, "5").Value = 30;
				Gui.Find<CheckBox>(dialog, "Reset the view when an object is loaded").Checked = false;
				// Changing key rotation and view reset leaves RefreshLoadedItem false; of the
				// changes made here, only the scale-to-fit box sets it.
				Assert.False(dialog.RefreshLoadedItem);
				Gui.Find<CheckBox>(dialog, "Scale the object to fit the view").Checked = false;
				Assert.True(dialog.RefreshLoadedItem);
				Gui.Accept(dialog);
			}
			Assert.Equal(30, PropertiesService.Instance.KeyRotation);
			Assert.False(PropertiesService.Instance.ResetObject);
			Assert.False(PropertiesService.Instance.AutoScale);
		}

		[Fact]
		public void CancelStoresNothing()
		{
			Gui.Fresh();
			using (PropertiesContainerForm dialog = Dialog())
			{
				Gui.Find<CheckBox>(dialog, "Centre the object in the view").Checked = false;
				Page(dialog, "Polygon");
				Gui.Find<CheckBox>(dialog, "Tesselate concave polygons").Checked = false;
				Gui.Find<Button>(dialog, "Cancel").PerformClick();
			}
			Assert.True(PropertiesService.Instance.AutoCentre);
			Assert.True(PropertiesService.Instance.Tesselate);
		}
	}
}
