using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using WELNEDEX;
using WELNEDEX.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELVONOR.Tests
{
	/// <summary>
	/// Drives the program's windows in this process, under Xvfb.
	/// </summary>
	static class Gui
	{
		public static string Data(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		public static string TempDir(params string[] samples)
		{
			string dir = Path.Combine(Path.GetTempPath(), "belvonor-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string sample in samples)
				File.Copy(Data(sample), Path.Combine(dir, sample));
			return dir;
		}

		/// <summary>
		/// Start the program as Main does, and show its window.
		/// </summary>
		public static BELVONORForm Start(params string[] args)
		{
			BELVONORForm form = new BELVONORForm(args);
			form.Show();
			Pump();
			return form;
		}

		public static void Pump()
		{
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
			form.Renderer.Refresh();
			Pump();
			byte[] rgb = new byte[4];
			Gl.glReadPixels(x, form.Renderer.Height - 1 - y, 1, 1, Gl.GL_RGB, Gl.GL_UNSIGNED_BYTE, rgb);
			return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
		}

		public static Color Centre(BELVONORForm form)
		{
			return Pixel(form, form.Renderer.Width / 2, form.Renderer.Height / 2);
		}

		public static void Key(Form form, Keys key)
		{
			Call(form, typeof(Form), "ProcessDialogKey", key);
			Pump();
		}

		public static void Shortcut(Form form, Keys keys)
		{
			Message msg = Message.Create(((BELVONORForm)form).Renderer.Handle, 0x100, IntPtr.Zero, IntPtr.Zero);
			object[] args = { msg, keys };
			typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
			Pump();
		}

		public static object Call(object target, Type type, string method, params object[] args)
		{
			return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(target, args);
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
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
				foreach (ToolStripItem candidate in items)
					if (candidate.Text.Replace("&", "") == text)
						item = (ToolStripMenuItem)candidate;
				Assert.NotNull(item);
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
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.Modal && open.Visible)
					{
						timer.Stop();
						FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						seen = open.Text + (text != null ? ": " + text.GetValue(open) : "");
						answer(open);
						return;
					}
				}
			};
			timer.Start();
			show();
			timer.Dispose();
			Pump();
			return seen;
		}

		public static void Close(Form dialog)
		{
			dialog.Close();
		}

		public static void SetProperty(string name, object value)
		{
			typeof(PropertiesService).GetProperty(name).SetValue(PropertiesService.Instance, value, null);
		}
	}
}
