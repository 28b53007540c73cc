using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Tao.OpenGl;
using WELNEDEX;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELVONOR.Tests
{
	/// <summary>
	/// Drives the program's windows in this process, under Xvfb.
	/// </summary>
	static class Gui
	{
		/// <summary>
		/// The view's colour at a first start. Tests compare whole pixels against it, so it must
		/// match exactly.
		/// </summary>
		public static readonly Color Background = Color.FromArgb(128, 128, 128);

		public static string Data(string name)
		{
			// Samples are looked up in a "data" folder beside the test assembly, so they must be
			// copied to the output.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		/// <summary>
		/// A path as the title and Recent Files show it.
		/// </summary>
		public static string Short(string path)
		{
			return WELNEDEX.Services.MRUFileListService.ShortenPathname(path);
		}

		/// <summary>
		/// A new folder holding copies of the given samples.
		/// </summary>
		public static string Folder(params string[] samples)
		{
			string dir = Path.Combine(Path.GetTempPath(), "belvonor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string sample in samples)
				File.Copy(Data(sample), Path.Combine(dir, sample));
			return dir;
		}

		/// <summary>
		/// Forget every setting, as at a first start.
		/// </summary>
		public static void Fresh()
		{
			// With false, a missing key is not an error, so this works before any setting has been
			// stored.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\DraleVio\BELVONOR2", false);
		}

		/// <summary>
		/// Start the program as Main does on a first start, and show its window.
		/// </summary>
		public static BELVONORForm Start(params string[] args)
		{
			// Settings are cleared first, so each test starts as a first start, whatever earlier
			// tests stored.
			Fresh();
			return Restart(args);
		}

		/// <summary>
		/// Start the program again with the settings it has.
		/// </summary>
		public static BELVONORForm Restart(params string[] args)
		{
			BELVONORForm form = new BELVONORForm(args);
			form.Show();
			Pump();
			return form;
		}

		public static void Pump()
		{
			// Ten rounds of 10 ms, about 100 ms in all. This lets queued messages, and messages
			// that handlers post in turn, run before the test looks.
			for (int i = 0; i < 10; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// The view's pixel at (x, y) from its top left, as drawn now.
		/// </summary>
		public static Color Pixel(BELVONORForm form, int x, int y)
		{
			// Redraw first, so the read sees a fresh frame and not one from before the last
			// change.
			form.Renderer.Refresh();
			Pump();
			return Shown(form, x, y);
		}

		/// <summary>
		/// The view's pixel at (x, y) from its top left, as the last frame left it.
		/// </summary>
		public static Color Shown(BELVONORForm form, int x, int y)
		{
			// OpenGL counts rows from the bottom. In a view 300 high, y = 0 becomes row 299.
			byte[] rgb = Read(x, form.Renderer.Height - 1 - y, 1, 1);
			return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
		}

		/// <summary>
		/// The whole view as drawn now.
		/// </summary>
		public static byte[] Picture(BELVONORForm form)
		{
			form.Renderer.Refresh();
			Pump();
			return Read(0, 0, form.Renderer.Width, form.Renderer.Height);
		}

		static byte[] Read(int x, int y, int width, int height)
		{
			// Three bytes a pixel, packed tight by alignment 1. Under the default 4, a row of 5
			// pixels would take 16 bytes instead of 15 and overrun this buffer.
			byte[] rgb = new byte[width * height * 3];
			Gl.glPixelStorei(Gl.GL_PACK_ALIGNMENT, 1);
			Gl.glReadPixels(x, y, width, height, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, rgb);
			// Alignment goes back to the GL default, so later reads by the program are not
			// affected.
			Gl.glPixelStorei(Gl.GL_PACK_ALIGNMENT, 4);
			return rgb;
		}

		public static Color Centre(BELVONORForm form)
		{
			return Pixel(form, form.Renderer.Width / 2, form.Renderer.Height / 2);
		}

		public static Color Corner(BELVONORForm form)
		{
			return Pixel(form, 3, 3);
		}

		/// <summary>
		/// A key pressed in the window, as the form sees it.
		/// </summary>
		public static void Key(Form form, Keys key)
		{
			Call(form, "ProcessDialogKey", key);
			Pump();
		}

		/// <summary>
		/// A key pressed in the view, as the menu shortcuts see it.
		/// </summary>
		public static void Shortcut(BELVONORForm form, Keys keys)
		{
			// The message carries the view's handle, so the shortcut is handled as pressed in the
			// view. ProcessCmdKey takes the message by reference.
			object[] args = { Message.Create(form.Renderer.Handle, 0x100, IntPtr.Zero, IntPtr.Zero), keys };
			Method(form, "ProcessCmdKey").Invoke(form, args);
			Pump();
		}

		public static void Mouse(BELVONORForm form, string what, MouseButtons buttons, int x, int y, int delta)
		{
			// This does not pump, so a down, move and up can be chained and the view's state read
			// at once.
			Call(form.Renderer, "OnMouse" + what, new MouseEventArgs(buttons, 0, x, y, delta));
		}

		public static void Button(BELVONORForm form, int index)
		{
			ToolBar toolBar = Field<ToolBar>(form, "toolBar");
			// Buttons are found by position, so adding or removing a toolbar button shifts every
			// index the tests use.
			Call(toolBar, "OnButtonClick", new ToolBarButtonClickEventArgs(toolBar.Buttons[index]));
			Pump();
		}

		public static bool Pushed(BELVONORForm form, int index)
		{
			return Field<ToolBar>(form, "toolBar").Buttons[index].Pushed;
		}

		public static string Status(BELVONORForm form)
		{
			return Field<StatusBar>(form, "statusBar").Text;
		}

		public static object Call(object target, string method, params object[] args)
		{
			return Method(target, method).Invoke(target, args);
		}

		static MethodInfo Method(object target, string name)
		{
			// Private methods of a base type are not returned through a derived type, so each
			// level is searched on its own. The match nearest the runtime type wins.
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (method != null)
					return method;
			}
			throw new MissingMethodException(name);
		}

		public static T Field<T>(object target, string name)
		{
			// Only the target's own type is searched, not its base types.
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>
		/// The control of the given type and text (any text for null) below a window.
		/// </summary>
		public static T Find<T>(Control root, string text) where T : Control
		{
			// Depth first: the first match in control order wins. "&" mnemonic markers are dropped
			// before comparing.
			foreach (Control child in root.Controls)
			{
				if (child is T && (text == null || child.Text.Replace("&", "") == text))
					return (T)child;
				T found = Find<T>(child, text);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The item of the window's menu bar at the given path of texts.
		/// </summary>
		public static ToolStripMenuItem Menu(BELVONORForm form, params string[] path)
		{
			ToolStripItemCollection items = null;
			foreach (Control c in form.Controls)
				if (c is MenuStrip)
					items = ((MenuStrip)c).Items;
			ToolStripMenuItem item = null;
			foreach (string text in path)
			{
				item = null;
				// If two items share a text, the last one wins.
				foreach (ToolStripItem candidate in items)
					if (candidate.Text.Replace("&", "") == text)
						item = (ToolStripMenuItem)candidate;
				Assert.True(item != null, "menu " + text);
				items = item.DropDownItems;
			}
			return item;
		}

		public static void Click(BELVONORForm form, params string[] path)
		{
			Menu(form, path).PerformClick();
			Pump();
		}

		/// <summary>
		/// Run an action that shows a modal window, and answer that window with
		/// another action; returns the window's title and, for a message box, its text.
		/// </summary>
		public static string Answer(Action show, Action<Form> answer)
		{
			string seen = null;
			// A Forms timer ticks on the UI thread, so it runs inside the modal loop that show()
			// enters.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.Modal && open.Visible)
					{
						// The timer stops before answering, because the answer may pump messages
						// and another tick must not answer twice.
						timer.Stop();
						// Only a message box form has this private field. Other windows give just
						// their title.
						FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						seen = open.Text + (text != null ? ": " + text.GetValue(open) : "");
						answer(open);
						return;
					}
				}
			};
			timer.Start();
			// This returns once the modal window closes. If no modal window appears, seen stays
			// null.
			show();
			timer.Dispose();
			Pump();
			return seen;
		}

		public static void Close(Form dialog)
		{
			dialog.Close();
		}

		public static void Accept(Form dialog)
		{
			// Falls back to buttons labelled "OK", then "Open", when the dialog sets no
			// AcceptButton.
			Button accept = (Button)dialog.AcceptButton ?? Find<Button>(dialog, "OK") ?? Find<Button>(dialog, "Open");
			accept.PerformClick();
		}

		/// <summary>
		/// Answers a file dialog with a file name.
		/// </summary>
		public static Action<Form> FileName(string path)
		{
			return delegate(Form dialog)
			{
				// let the dialog finish its thumbnails first: Mono deadlocks when it is closed during them
				for (int i = 0; i < 25; i++)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				// Every editable combo box gets the path; the file name field is one of them.
				foreach (Control c in dialog.Controls)
					if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
						c.Text = path;
				Accept(dialog);
			};
		}
	}
}
