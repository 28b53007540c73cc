/*
 * Runs the main window of a 3D object viewer. It reads IFF object files, picks a chunk visitor by
 * the file's form type ("LWO2" or "LWOB"), and hands the built object to a BELVONORRenderer that
 * fills the central panel. Menu commands, toolbar buttons, keys, mouse drags and drag-and-drop all
 * change renderer properties and then call Invalidate to repaint. A browse list, built either from
 * the loaded file's folder or from dropped items, is shared by LoadFile, the drop handler and Page
 * Up/Page Down. Window bounds, display settings and light states are read back from persisted
 * settings at start-up, and the window bounds and state are written out on closing.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics;
using Tao.OpenGl;
using Microsoft.Win32;
using Crownwood.Magic.Common;
using Crownwood.Magic.Menus;
using WELNEDEX.Services;
using WELNEDEX.IO.IFF;
using WELNEDEX.ThreeD;
using WELNEDEX.ThreeD.Lightwave;
using WELNEDEX.Properties;

namespace WELNEDEX
{
	public sealed class BELVONORForm : System.Windows.Forms.Form
	{
		// debugging flag
		public static bool DEBUG = false;
		
		// private vars for event handling:
		private bool m_bLeftButtonDown = false;
		/// <summary>
		/// The left and right button flags are tracked separately, so OnMouseMove can tell a drag
		/// with both buttons held from a single-button drag.
		/// </summary>
		private bool m_bRightButtonDown = false;
		/// <summary>
		/// Last mouse position seen. OnMouseMove replaces it after every step, so each event
		/// applies only the movement since the previous event.
		/// </summary>
		private int m_beginX = 0;
		private int m_beginY = 0;
		
		private MenuControl m_menu = null;
		/// <summary>
		/// Files that Page Up and Page Down step through, or null when no list was built.
		/// m_nFileListIndex is the position of the file currently shown.
		/// </summary>
		private string[] m_filelist = null;
		private int m_nFileListIndex = 0;
		/// <summary>
		/// Path of the last file that loaded without error. It stays null until then, and while it
		/// is null Save As Image does nothing.
		/// </summary>
		private string m_lastfile = null;

		private const string MSG_INSTRUCTIONS = "Welcome to the WELNEDEX object viewer!\r\n\r\n" + 
			"Use the mouse or keyboard to control the object view.\r\n" +
			"The left button moves the object and the right button rotates the object.\r\n" +
			"The mouse wheel can be used to scale the object in and out of the screen.\r\n" +
			"The arrow keys rotate the object, the '<' and '>' keys scale the object.\r\n" +
			"The number keys from 1-9 can be used to toggle layer visiblity on multi-layers objects.\r\n" +
			"Press SPACE to reset the object in the view.\r\n\r\n" +
			"Double click a .LWO object to load it into WELNEDEX.\r\n" +
			"Drag and drop a list of files and folders from Explorer onto the WELNEDEX window to view multiple objects.\r\n" +
			"Use the Page Up and Page Down keys to view the objects in the list.\r\n\r\n" +
			"Enjoy! :)";
		/// <summary>
		/// Registry names under which OnClosing stores the window bounds and maximised state and
		/// InitWindow reads them back.
		/// </summary>
		private const string REG_KEY_MAIN = "Main";
		private const string REG_ITEM_WINDOW = "Window";
		private const string REG_ITEM_MAX = "Maximised";

		/// <summary>
		/// Each value is both the button's position in toolBar.Buttons and the text of its Tag. The
		/// separators sit at 0, 2, 4, 11 and 15. OnButtonClick dispatches on the parsed tag, and
		/// other code indexes the toolbar directly with these constants, so adding or reordering
		/// buttons in InitializeComponent means changing these values too.
		/// </summary>
		private const int BUTTON_OPENFILE			= 1;
		private const int BUTTON_RESET 				= 3;
		/// <summary>
		/// Points through SmoothShade form the unbroken run 5..10. ResetDisplayButtons loops over
		/// that range, and InitRenderer offsets from BUTTON_POINTS.
		/// </summary>
		private const int BUTTON_POINTS				= 5;
		private const int BUTTON_WIREFRAME			= 6;
		private const int BUTTON_AAWIREFRAME    	= 7;
		private const int BUTTON_HIDDENLINE			= 8;
		private const int BUTTON_FLATSHADE			= 9;
		private const int BUTTON_SMOOTHSHADE		= 10;
		private const int BUTTON_TRANS				= 12;
		private const int BUTTON_BACKFACES			= 13;
		private const int BUTTON_BACKGROUND			= 14;
		private const int BUTTON_LIGHTDIALOG		= 16;
		private const int BUTTON_LIGHT1				= 17;
		private const int BUTTON_LIGHT2				= 18;
		private const int BUTTON_LIGHT3				= 19;
		private const int BUTTON_LIGHT4				= 20;

		// User interface stuff:
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel;
		private BELVONORRenderer m_renderer;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBarButton openButton;
		private System.Windows.Forms.ToolBarButton sep1;
		private System.Windows.Forms.ToolBarButton pointsButton;
		private System.Windows.Forms.ToolBarButton wireframeButton;
		private System.Windows.Forms.ToolBarButton sep0;
		private System.Windows.Forms.ToolBarButton sep2;
		private System.Windows.Forms.ToolBarButton resetButton;
		private System.Windows.Forms.ToolBarButton hiddenlineButton;
		private System.Windows.Forms.ToolBarButton flatshadeButton;
		private System.Windows.Forms.ToolBarButton smoothshadeButton;
		private System.Windows.Forms.ToolBarButton sep3;
		private System.Windows.Forms.ToolBarButton transButton;
		private System.Windows.Forms.ToolBarButton backfaceButton;
		private System.Windows.Forms.ToolBarButton backgroundButton;
		private System.Windows.Forms.ColorDialog colorPicker;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolBarButton aawireframeButton;
		private System.Windows.Forms.ToolBarButton sep4;
		private System.Windows.Forms.ToolBarButton lightsButton;
		private System.Windows.Forms.ToolBarButton light1Button;
		private System.Windows.Forms.ToolBarButton light2Button;
		private System.Windows.Forms.ToolBarButton light3Button;
		private System.Windows.Forms.ToolBarButton light4Button;

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for common dialogs and OLE
		/// drag-and-drop, which this form uses.
		/// </summary>
		[STAThread]
		public static void Main (string[] args)
		{
			// Any exception that escapes the message loop is shown in a message box and the
			// application then ends. The stack trace is written only when DEBUG is set.
			try
			{
				Application.Run (new BELVONORForm (args));
			}
			catch (Exception e)
			{
				MessageBox.Show ("Unhandled Error: " + e.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (DEBUG)
				{
					Trace.WriteLine ("Unhandled Error: " + e.Message);
					Trace.WriteLine (e.StackTrace);
				}
			}
		}

		/// <summary>
		/// The order matters here. InitializeComponent must run first because it creates the
		/// toolbar, panel and image list that InitMenu and InitRenderer use. A first command-line
		/// argument is loaded at once, and its folder becomes the browse list.
		/// </summary>
		public BELVONORForm (string[] args)
		{
			// Initialise the UI elements
			InitializeComponent ();
			InitWindow ();
			InitMenu ();
			InitRenderer ();

			// Register the currently running EXE with
			// the file types that WELNEDEX supports (LWO only atm)
			RegistryService.Instance.RegisterFileTypes (Application.ExecutablePath);

			// load the file specified by the user
			if (args.Length > 0)
				LoadFile (args [0], true);
		}

		public BELVONORRenderer Renderer
		{
			get { return m_renderer; }
		}
		
		/// <summary>
		/// Loads with the view reset, as far as the ResetObject preference allows.
		/// </summary>
		public void LoadFile (string file, bool buildFileList)
		{
			LoadFile(file, buildFileList, true);
		}

		/// <summary>
		/// Rendering is paused and a wait cursor shown while the file is parsed and turned into a
		/// 3D object. The finally block turns rendering back on and repaints whatever the outcome.
		/// buildFileList makes the file's folder the browse list first. resetObject set to false
		/// keeps the current view, as the preferences reload does.
		/// </summary>
		public void LoadFile (string file, bool buildFileList, bool resetObject)
		{
			// Temporarily stop rendering
			// while we load/process the file
			m_renderer.Render = false;
			if (buildFileList)
				BuildDirFileList (file);
			// Processes pending window messages so the paused renderer and the cursor change take
			// effect before the blocking parse.
			Application.DoEvents ();
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// A missing path or a directory is skipped without any message. The finally block
				// still restarts rendering.
				if (File.Exists (file) && !Directory.Exists (file))
				{
					// Parse the file and get the visiter that can
					// generate our 3D object from it
					IFFReader reader = new IFFReader (file);
					// open returns the IFF form type as a string. An unknown type only shows a
					// warning and, unlike a read error, leaves the recent-files list untouched.
					string type = reader.open ();
					if (DEBUG)
						Trace.WriteLine ("Read IFF file type: " + type);
					IChunkVisitor visitor = null;
					switch (type)
					{
					case "LWO2":
						visitor = new LWO2Visitor ();
						break;
					case "LWOB":
						visitor = new LWOBVisitor ();
						break;
					default:
						MessageBox.Show ("Unknown file type", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					}
					if (visitor != null)
					{
						// DateTime ticks are 100 ns each, so dividing a difference by 10,000,000
						// gives seconds. For example, 25,000,000 ticks is logged as 2.5 secs.
						long time1 = System.DateTime.Now.Ticks;
						statusBar.Text = "Loading file... " + MRUFileListService.ShortenPathname (file);
						reader.parse (visitor);

						long time2 = System.DateTime.Now.Ticks;
						if (DEBUG)
							Trace.WriteLine ("Time take to parse file: " + ((time2 - time1) / 10000000.0f) + "secs");

						reader = null;

						// Now use the visiter to build the 3D object
						time1 = System.DateTime.Now.Ticks;
						statusBar.Text = "Generating 3D object...";
						// The visitor holds the parsed chunk data. Get3DObject supplies the object
						// the renderer draws, and it is called again below for the object counts.
						m_renderer.Set3DObject (visitor.Get3DObject ());
						// The view is reset only when the caller asks for it and the user's
						// ResetObject preference is also on.
						if (resetObject && PropertiesService.Instance.ResetObject)
						{
							m_renderer.ResetObject();
						}
						time2 = System.DateTime.Now.Ticks;
						if (DEBUG)
							Trace.WriteLine ("Time take to process 3D data: " + ((time2 - time1) / 10000000.0f) + "secs");

						// Update the UI with the object info
						Text = "WELNEDEX - " + MRUFileListService.ShortenPathname (file);
						statusBar.Text = BuildObjectInfoText (visitor.Get3DObject ().ObjectInfo);

						// Add the successfully loaded file
						// to the file list service
						MRUFileListService.Instance.AddFile (file);
						// Set only here, after parsing, building and the UI update have all
						// succeeded.
						m_lastfile = file;
					}
				}
			}
			catch (IFFReaderException e)
			{
				// A read error removes the file from the recent-files list, so a broken file stops
				// being offered there.
				MessageBox.Show ("Error reading object file: " + e.Message, "Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (DEBUG)
				{
					Trace.WriteLine ("Error reading object file: " + e.Message);
					Trace.WriteLine (e.StackTrace);
				}
				MRUFileListService.Instance.RemoveFile (file);
				statusBar.Text = "Error during load of object file.";
			}
			catch (Exception e)
			{
				// Any other failure during parsing or building also removes the file from the
				// recent-files list.
				MessageBox.Show ("Internal Error: " + e.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (DEBUG)
				{
					Trace.WriteLine ("Internal Error: " + e.Message);
					Trace.WriteLine (e.StackTrace);
				}
				MRUFileListService.Instance.RemoveFile (file);
				statusBar.Text = "Error during process of object file.";
			}
			finally
			{
				// Make sure we re-start rendering
				m_renderer.Render = true;
				m_renderer.Invalidate ();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Builds the browse list from every .lwo file in the same folder as origFileName and
		/// points the index at that file. The path keeps its trailing separator. A bare name with
		/// no separator gives an empty path, which Directory.Exists rejects, so the list becomes
		/// null.
		/// </summary>
		private void BuildDirFileList (string origFileName)
		{
			// extract the file path from the filename:
			string path = origFileName.Substring (0, origFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);

			// Build the file list if file path exists:
			if (Directory.Exists (path))
			{
				// Create temporary lists
				ArrayList tempList = new ArrayList (16);
				// The index defaults to 0. If no listed path equals origFileName by exact string
				// comparison, for example because it differs in case, browsing starts from the
				// first file.
				m_nFileListIndex = 0;
				int count = 0;

				// populate the list with all the .lwo
				// files in this directory:
				string[] wObjFiles = Directory.GetFiles (path, "*.lwo");
				foreach (string file in wObjFiles)
				{
					// count advances only for files actually added, so it stays equal to the
					// file's position in tempList.
					if (File.Exists (file))
					{
						tempList.Add (file);
						if (file == origFileName)
							m_nFileListIndex = count;
						count++;
					}
				}
				
				// save the list as a string array:
				m_filelist = (string[])tempList.ToArray (typeof (string));	// at this point fileList contains the files to be loaded
			}
			else
			{
				// if there are no valid files just
				// set the file list to null
				m_filelist = null;
			}
		}

		/// <summary>
		/// Example: 1 layer, 120 points, 100 polygons and 3 surfaces give "Displaying 1 Layer with
		/// 120 Points, 100 Polygons and 3 Surfaces." Only the layer count switches between singular
		/// and plural.
		/// </summary>
		private string BuildObjectInfoText (ObjectInfo info)
		{
			StringBuilder retStr = new StringBuilder (128);
			retStr.Append ("Displaying ").Append (info.NumLayers);
			if (info.NumLayers == 1)
				retStr.Append (" Layer with ");
			else
				retStr.Append (" Layers with ");
			retStr.Append (info.NumPoints).Append (" Points, ");
			retStr.Append (info.NumPolygons).Append (" Polygons and ");
			retStr.Append (info.NumSurfaces).Append (" Surfaces.");
			return retStr.ToString ();
		}

		/// <summary>
		/// Bounds are restored only when exactly four integers were saved, in the Width, Height,
		/// Top, Left order that OnClosing writes. Otherwise the designer's centred start position
		/// stays. The maximised state is read on its own, so it applies even when no bounds were
		/// saved.
		/// </summary>
		private void InitWindow ()
		{
			// restore the window size from the registry:
			int[] windowInfo = RegistryService.Instance.GetIntegerArray (REG_KEY_MAIN, REG_ITEM_WINDOW);
			if (windowInfo != null && windowInfo.Length == 4)
			{
				StartPosition = FormStartPosition.Manual;
				// the saved size is in pixels: don't scale it to the font again
				AutoScaleMode = AutoScaleMode.None;
				Width = windowInfo [0];
				Height = windowInfo [1];
				Top = windowInfo [2];
				Left = windowInfo [3];
			}

			// restore the window state from the registry:
			bool isMaximized = RegistryService.Instance.GetBoolean (REG_KEY_MAIN, REG_ITEM_MAX, false);
			if (isMaximized)
				WindowState = FormWindowState.Maximized;
		}

		/// <summary>
		/// The renderer is created with rendering off, and it stays off until LoadFile's finally
		/// block turns it on. Mouse handlers go on the renderer rather than the form because the
		/// renderer fills the panel and receives the clicks.
		/// </summary>
		private void InitRenderer ()
		{
			// Initialise the renderer and set the GL flags/caps:
			m_renderer = new BELVONORRenderer ();
			m_renderer.Dock = System.Windows.Forms.DockStyle.Fill;
			m_renderer.Render = false;
			
			// Register for the mouse events
			m_renderer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			m_renderer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			m_renderer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			m_renderer.MouseWheel += new MouseEventHandler (this.OnMouseWheel);
			
			// Set up the OpenGL context
			m_renderer.InitializeContexts ();
			m_renderer.SetupGLContext ();

			// Initialise the renderer properties from the
			// persisted properties
			m_renderer.DisplayMode = (DisplayMode)PropertiesService.Instance.DisplayMode;
			// The stored display mode is used as an offset from BUTTON_POINTS, so mode value 0
			// presses button 5. This needs the DisplayMode order to match the six mode buttons.
			toolBar.Buttons [(int)m_renderer.DisplayMode + BUTTON_POINTS].Pushed = true;
			toolBar.Buttons [BUTTON_TRANS].Pushed = PropertiesService.Instance.Transparency;
			toolBar.Buttons [BUTTON_BACKFACES].Pushed = PropertiesService.Instance.BackFaces;
			InitLightToggleButtons ();

			// Add the renderer to the panel that was
			// created in the designer
			panel.Controls.Add (m_renderer);
		}

		/// <summary>
		/// One LightInfo is reused. Each DeserialiseFromRegistry call loads the stored settings of
		/// one light, and that light's Active flag then sets the matching toggle button.
		/// </summary>
		private void InitLightToggleButtons ()
		{
			LightInfo light = new LightInfo ();
			light.DeserialiseFromRegistry (LightsDialog.REG_LIGHT1);
			toolBar.Buttons [BUTTON_LIGHT1].Pushed = light.Active;
			light.DeserialiseFromRegistry (LightsDialog.REG_LIGHT2);
			toolBar.Buttons [BUTTON_LIGHT2].Pushed = light.Active;
			light.DeserialiseFromRegistry (LightsDialog.REG_LIGHT3);
			toolBar.Buttons [BUTTON_LIGHT3].Pushed = light.Active;
			light.DeserialiseFromRegistry (LightsDialog.REG_LIGHT4);
			toolBar.Buttons [BUTTON_LIGHT4].Pushed = light.Active;
		}

		/// <summary>
		/// Builds the menu bar from Crownwood MenuControl commands. Most commands reuse the
		/// handlers that the toolbar also reaches through OnButtonClick.
		/// </summary>
		private void InitMenu ()
		{
			// Create the Menu object
			m_menu = new MenuControl ();
			m_menu.AnimateStyle = Animation.System;
			m_menu.AnimateTime = 100;
			m_menu.Cursor = Cursors.Arrow;
			m_menu.Direction = Direction.Horizontal;
			m_menu.Dock = DockStyle.Top;
			m_menu.Font = new Font("Tahoma", 8F, FontStyle.Regular);
			m_menu.HighlightTextColor = SystemColors.MenuText;
			m_menu.Name = "main";
			m_menu.Size = new Size(1600, 22);
			m_menu.Style = VisualStyle.IDE;
			m_menu.TabIndex = 0;
			m_menu.TabStop = false;
			m_menu.Text = "main";

			// create the base menu item for the file menu
			MenuCommand mainFileMenu = new MenuCommand ("&File");
			m_menu.MenuCommands.Add (mainFileMenu);
	   
			// create the sub items for the file menu options
			MenuCommand mOpenFile = new MenuCommand ("&Open...", imageList, 0, Shortcut.CtrlO, new EventHandler (OnMenuOpen));
			mainFileMenu.MenuCommands.Add (mOpenFile);
			MenuCommand mSaveBitmap = new MenuCommand ("&Save As Image...", imageList, 17, Shortcut.CtrlS, new EventHandler (OnMenuSaveBitmap));
			mainFileMenu.MenuCommands.Add (mSaveBitmap);
			// This one separator command object is added at several places in the menus.
			MenuCommand splitter = new MenuCommand ("-");
			mainFileMenu.MenuCommands.Add (splitter);

			// Now the recent files sub menu:
			MenuCommand recentFilesMenu = new MenuCommand ("&Recent Files");
			mainFileMenu.MenuCommands.Add (recentFilesMenu);
			// Hands the form and the still-empty Recent Files submenu to the recent-files service.
			MRUFileListService.Instance.SetParentMenu (this, recentFilesMenu);
			mainFileMenu.MenuCommands.Add (splitter);

			// create the sub items for the file menu options
			MenuCommand mExit = new MenuCommand ("E&xit", new EventHandler (OnMenuExit));
			mainFileMenu.MenuCommands.Add (mExit);

			// Create the Tools Menu:
			MenuCommand mainToolsMenu = new MenuCommand ("&Tools");
			m_menu.MenuCommands.Add (mainToolsMenu);

			// create the sub menu items for the tools menu:
			MenuCommand mResetObject = new MenuCommand ("&Reset Object", imageList, 7, new EventHandler (OnMenuResetObject));
			mainToolsMenu.MenuCommands.Add (mResetObject);
			mainToolsMenu.MenuCommands.Add (splitter);
			MenuCommand mProperties = new MenuCommand ("&Preferences...", new EventHandler (OnMenuOptions));
			mainToolsMenu.MenuCommands.Add (mProperties);

			// Create the Render Menu:
			MenuCommand mainRenderMenu = new MenuCommand ("&Render");
			m_menu.MenuCommands.Add (mainRenderMenu);
			
			// create the display mode sub menu:
			MenuCommand mainRenderModeMenu = new MenuCommand ("&Modes");
			mainRenderMenu.MenuCommands.Add (mainRenderModeMenu);

			// create the sub menu items for the mode menu:
			MenuCommand mRenderPoints = new MenuCommand ("&Points", imageList, 1, Shortcut.CtrlP, new EventHandler (OnMenuPoints));
			mainRenderModeMenu.MenuCommands.Add (mRenderPoints);
			MenuCommand mRenderWireframe = new MenuCommand ("&Wireframe", imageList, 2, Shortcut.CtrlW, new EventHandler (OnMenuWireframe));
			mainRenderModeMenu.MenuCommands.Add (mRenderWireframe);
			MenuCommand mRenderAAWireframe = new MenuCommand ("&Anti-aliased Wireframe", imageList, 3, Shortcut.CtrlA, new EventHandler (OnMenuAAWireframe));
			mainRenderModeMenu.MenuCommands.Add (mRenderAAWireframe);
			MenuCommand mRenderHiddenLine = new MenuCommand ("&Hidden Line", imageList, 4, Shortcut.CtrlH, new EventHandler (OnMenuHiddenLine));
			mainRenderModeMenu.MenuCommands.Add (mRenderHiddenLine);
			MenuCommand mRenderFlatShade = new MenuCommand ("&Flat Shaded", imageList, 5, Shortcut.CtrlF, new EventHandler (OnMenuFlatShaded));
			mainRenderModeMenu.MenuCommands.Add (mRenderFlatShade);
			MenuCommand mRenderSmoothShade = new MenuCommand ("&Gouraud Shaded", imageList, 6, Shortcut.CtrlG, new EventHandler (OnMenuSmoothShaded));
			mainRenderModeMenu.MenuCommands.Add (mRenderSmoothShade);

			// create the sub items for the render:
			mainRenderMenu.MenuCommands.Add (splitter);
			MenuCommand mTransparency = new MenuCommand ("&Transparency", imageList, 10, Shortcut.CtrlT, new EventHandler (OnMenuTransparency));
			mainRenderMenu.MenuCommands.Add (mTransparency);
			MenuCommand mBackFaces = new MenuCommand ("Show Back &Faces", imageList, 8, Shortcut.CtrlB, new EventHandler(OnMenuBackfaces));
			mainRenderMenu.MenuCommands.Add (mBackFaces);
			MenuCommand mChangeBackground = new MenuCommand ("&Background Color", imageList, 9, new EventHandler(OnMenuBackground));
			mainRenderMenu.MenuCommands.Add (mChangeBackground);
			
			// create the lights sub menu:
			MenuCommand mainLightingMenu = new MenuCommand ("&Lighting");
			m_menu.MenuCommands.Add (mainLightingMenu);
			
			// create the sub menu items for the light menu:
			MenuCommand mLightControls = new MenuCommand ("&Light Controls...", imageList, 12, Shortcut.CtrlL, new EventHandler (OnMenuLightControls));
			mainLightingMenu.MenuCommands.Add (mLightControls);
			mainLightingMenu.MenuCommands.Add (splitter);
			MenuCommand mLight1 = new MenuCommand ("Toggle Light 1", imageList, 13, new EventHandler (OnMenuLight1));
			mainLightingMenu.MenuCommands.Add (mLight1);
			MenuCommand mLight2 = new MenuCommand ("Toggle Light 2", imageList, 14, new EventHandler (OnMenuLight2));
			mainLightingMenu.MenuCommands.Add (mLight2);
			MenuCommand mLight3 = new MenuCommand ("Toggle Light 3", imageList, 15, new EventHandler (OnMenuLight3));
			mainLightingMenu.MenuCommands.Add (mLight3);
			MenuCommand mLight4 = new MenuCommand ("Toggle Light 4", imageList, 16, new EventHandler (OnMenuLight4));
			mainLightingMenu.MenuCommands.Add (mLight4);

			// Create the Help Menu:
			MenuCommand mainHelpMenu = new MenuCommand ("&Help");
			m_menu.MenuCommands.Add (mainHelpMenu);
			MenuCommand mInstructions = new MenuCommand ("&Instructions", new EventHandler (OnMenuInstructions));
			mainHelpMenu.MenuCommands.Add (mInstructions);
			MenuCommand mAbout = new MenuCommand ("&About WELNEDEX", imageList, 11, new EventHandler (OnMenuAbout));
			mainHelpMenu.MenuCommands.Add (mAbout);

			// add the menu to the form
			Controls.Add (m_menu);
		}

		/// <summary>
		/// Arrow keys rotate, comma and period scale, Page Up and Page Down browse the file list,
		/// Space resets the view, and digit keys toggle layers. The base result is always returned,
		/// so every key still goes through normal dialog handling.
		/// </summary>
		protected override bool ProcessDialogKey (Keys keyData)
		{
			// Used to map Keyboard buttons to dialog/ menu option shortcuts
			// as the form doesn't receive keyboard events when they are overloaded
			// from parent controls (toolbar/ statusbar/ etc)
			switch (keyData)
			{
			case Keys.Up:
				// Up and Down change the X rotation, and Left and Right change the Y rotation, by
				// the KeyRotation preference each press.
				m_renderer.Rotation.X -= PropertiesService.Instance.KeyRotation;
				m_renderer.Invalidate ();
				break;
			case Keys.Down:
				m_renderer.Rotation.X += PropertiesService.Instance.KeyRotation;
				m_renderer.Invalidate ();
				break;
			case Keys.Left:
				m_renderer.Rotation.Y -= PropertiesService.Instance.KeyRotation;
				m_renderer.Invalidate ();
				break;
			case Keys.Right:
				m_renderer.Rotation.Y += PropertiesService.Instance.KeyRotation;
				m_renderer.Invalidate ();
				break;
			case Keys.Oemcomma:
				// Comma divides the scale and period multiplies it by the same factor. With a
				// KeyScaling of 1.1, one press of each returns to the original scale.
				m_renderer.Scaling /= PropertiesService.Instance.KeyScaling;
				m_renderer.Invalidate ();
				break;
			case Keys.OemPeriod:
				m_renderer.Scaling *= PropertiesService.Instance.KeyScaling;
				m_renderer.Invalidate ();
				break;
			// Page Up wraps around. With 3 files at index 0 it goes to index 2. buildFileList is
			// false so the current list is kept.
			case Keys.PageUp:
				if (m_filelist != null && m_filelist.Length > 0)
				{
					if (m_nFileListIndex >= 1)
					{
						m_nFileListIndex--;
					}
					else
					{
						m_nFileListIndex = m_filelist.Length - 1;
					}
					LoadFile (m_filelist[m_nFileListIndex], false);
				}
				break;
			// Page Down wraps from the last file back to index 0.
			case Keys.PageDown:
				if (m_filelist != null && m_filelist.Length > 0)
				{
					if (m_nFileListIndex < (m_filelist.Length - 1))
					{
						m_nFileListIndex++;
					}
					else
					{
						m_nFileListIndex = 0;
					}
					LoadFile (m_filelist[m_nFileListIndex], false);
				}
				break;
			case Keys.Space:
				// reset the object
				m_renderer.ResetObject ();
				m_renderer.Invalidate ();
				break;
			// End, Home and minus are matched but do nothing.
			case Keys.End:
				break;
			case Keys.Home:
				break;
			case Keys.OemMinus:
				break;
			}
	   
			// Handle the numeric keys to toggle layers
			// (we can't use KeyUp because ascii values 48-57 don't match
			// up with Keys.DI which starts at 43? see this:
			// http://msdn.microsoft.com/library/en-us/cpref/html/frlrfsystemwindowsformskeysclasstopic.asp)

			int pressedCode = (int)keyData;

			// Keys 1-9 (ascii 49-57)
			if (pressedCode >= 49 && pressedCode <= 57)
			{
				// ToggleLayer takes a zero-based layer. Key 3 (code 51) toggles layer 2. keyData
				// carries modifier bits, so Shift+3 gives another code and toggles nothing.
				m_renderer.ToggleLayer (pressedCode - 49);
				m_renderer.Invalidate ();
			}
			// Key 0 (ascii 48)
			else if (pressedCode == 48)
			{
				// Key 0 stands for the tenth layer, index 9.
				m_renderer.ToggleLayer (9);
				m_renderer.Invalidate ();
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Opening through the dialog also rebuilds the browse list from the chosen file's folder.
		/// </summary>
		private void OnMenuOpen(object sender, System.EventArgs args)
		{
			DialogResult result = openFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				LoadFile (openFileDialog.FileName, true);
			}
		}

		/// <summary>
		/// Saves what the GL view currently shows. It does nothing before a file has loaded
		/// successfully.
		/// </summary>
		private void OnMenuSaveBitmap(object sender, System.EventArgs args)
		{
			if (m_lastfile != null)
			{
				// set up the bitmap to render into
				using (Bitmap renderBitmap = new Bitmap(m_renderer.Width, m_renderer.Height, PixelFormat.Format24bppRgb))
				{
					// initialise transformation/ rotation:
					Rectangle lockRect = new Rectangle(0, 0, m_renderer.Width, m_renderer.Height);
					// GL_BGR_EXT bytes match the GDI+ 24-bit layout, which stores blue first in
					// each pixel, so the pixels can be read straight into the locked bitmap.
					BitmapData bitmapData = renderBitmap.LockBits(lockRect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
					Gl.glReadPixels (0, 0, m_renderer.Width, m_renderer.Height, Gl.GL_BGR_EXT, Gl.GL_UNSIGNED_BYTE, bitmapData.Scan0);
					renderBitmap.UnlockBits(bitmapData);
					// OpenGL returns rows from bottom to top, so the image is flipped vertically
					// before saving.
					renderBitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);
					
					// create the save dialog to ask the users
					// where we should save the file:
					saveFileDialog.FileName = Path.ChangeExtension (m_lastfile, null);
					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						string filename = saveFileDialog.FileName;
						// Takes the text after the last dot in lower case, so "shot.PNG" gives
						// "png". A name with no dot yields the whole name and falls through to
						// BMP.
						string extension = filename.Substring (filename.LastIndexOf ('.') + 1).ToLower ();
						ImageFormat saveFormat;
						switch (extension)
						{
						case "jpg":
						case "jpeg":
							saveFormat = ImageFormat.Jpeg;
							break;
						case "png":
							saveFormat = ImageFormat.Png;
							break;
						case "tif":
						case "tiff":
							saveFormat = ImageFormat.Tiff;
							break;
						default:
							saveFormat = ImageFormat.Bmp;
							break;
						}
						renderBitmap.Save (saveFileDialog.FileName, saveFormat);
					}
				}
			}
		}

		/// <summary>
		/// When the dialog reports a change that affects the loaded object, the last file is
		/// reloaded with resetObject false, so the view stays where it was.
		/// </summary>
		private void OnMenuOptions (object source, EventArgs args)
		{
			// Create the properties dialog and
			// add the default property pages:
			PropertiesContainerForm dlgProps = new PropertiesContainerForm ();
			dlgProps.AddPropertiesPage (new GeneralProperties ());
			dlgProps.AddPropertiesPage (new PolygonProperties ());
			dlgProps.AddPropertiesPage (new DetailProperties ());
			
	    	// show the preferences dialog
			if (dlgProps.ShowDialog () == DialogResult.OK && dlgProps.RefreshLoadedItem)
	        {
				// reload the current object because of changes
				// in the optimisation
				if (m_lastfile != null)
					LoadFile (m_lastfile, false, false);
	        }
		}

		/// <summary>
		/// Each mode handler clears all six mode buttons and then presses its own, so only the
		/// active mode shows pushed.
		/// </summary>
		private void OnMenuPoints(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_POINTS].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.Points;
			m_renderer.Invalidate ();
		}

		private void OnMenuWireframe(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_WIREFRAME].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.Wireframe;
			m_renderer.Invalidate();
		}

		private void OnMenuAAWireframe(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_AAWIREFRAME].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.AAWireframe;
			m_renderer.Invalidate();
		}

		private void OnMenuHiddenLine(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_HIDDENLINE].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.HiddenLine;

			m_renderer.Invalidate();
		}

		private void OnMenuFlatShaded(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_FLATSHADE].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.FlatShade;
			m_renderer.Invalidate();
		}

		private void OnMenuSmoothShaded(object sender, System.EventArgs args)
		{
			ResetDisplayButtons ();
			toolBar.Buttons [BUTTON_SMOOTHSHADE].Pushed = true;
			m_renderer.DisplayMode = DisplayMode.SmoothShade;
			m_renderer.Invalidate();
		}


		private void OnMenuResetObject(object sender, System.EventArgs args)
		{
			m_renderer.ResetObject();
			m_renderer.Invalidate();
		}

		/// <summary>
		/// The button state is copied from the renderer after toggling, so the toolbar follows the
		/// renderer's actual value.
		/// </summary>
		private void OnMenuTransparency(object sender, System.EventArgs args)
		{
			m_renderer.Transparency = !m_renderer.Transparency;
			toolBar.Buttons [BUTTON_TRANS].Pushed = m_renderer.Transparency;
			m_renderer.Invalidate();
		}

		/// <summary>
		/// The background changes only when the colour dialog returns OK.
		/// </summary>
		private void OnMenuBackground(object sender, System.EventArgs args)
		{
			if (colorPicker.ShowDialog() == DialogResult.OK)
			{
				m_renderer.BackgroundColour = colorPicker.Color;
				m_renderer.Invalidate();
			}
		}

		private void OnMenuBackfaces(object sender, System.EventArgs args)
		{
			m_renderer.BackFaces = !m_renderer.BackFaces;
			toolBar.Buttons [BUTTON_BACKFACES].Pushed = m_renderer.BackFaces;
			m_renderer.Invalidate();
		}

		/// <summary>
		/// The dialog can change the stored lights, so the toggle buttons are re-read from storage
		/// afterwards.
		/// </summary>
		private void OnMenuLightControls (object sender, System.EventArgs args)
		{
			LightsDialog ld = new LightsDialog ();
			ld.ShowDialog (this);

			// make sure the buttons get refreshed
			InitLightToggleButtons ();
		}

		/// <summary>
		/// Light indices 0 to 3 go with toolbar buttons 17 to 20.
		/// </summary>
		private void OnMenuLight1 (object sender, System.EventArgs args)
		{
			ToggleLight (0, BUTTON_LIGHT1);
		}

		private void OnMenuLight2 (object sender, System.EventArgs args)
		{
			ToggleLight (1, BUTTON_LIGHT2);
		}

		private void OnMenuLight3 (object sender, System.EventArgs args)
		{
			ToggleLight (2, BUTTON_LIGHT3);
		}

		private void OnMenuLight4 (object sender, System.EventArgs args)
		{
			ToggleLight (3, BUTTON_LIGHT4);
		}

		/// <summary>
		/// Flips the button, loads the stored settings for that light, saves them back with Active
		/// set to the new button state, and applies them to the GL light. GL_LIGHT0 + lightIndex
		/// works because OpenGL numbers its light constants consecutively.
		/// </summary>
		private void ToggleLight (int lightIndex, int buttonIndex)
		{
			toolBar.Buttons [buttonIndex].Pushed = !toolBar.Buttons [buttonIndex].Pushed;
			LightInfo info = new LightInfo ();
			info.DeserialiseFromRegistry (LightsDialog.REG_LIGHT + lightIndex);
			info.Active = toolBar.Buttons [buttonIndex].Pushed;
			info.SerialiseToRegistry (LightsDialog.REG_LIGHT + lightIndex);
			LightsDialog.UpdateGLLight (Gl.GL_LIGHT0 + lightIndex, info);
			m_renderer.Invalidate();
		}

		private void OnMenuInstructions(object sender, System.EventArgs args)
		{
			MessageBox.Show(MSG_INSTRUCTIONS, "Using WELNEDEX...", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void OnMenuAbout(object sender, System.EventArgs args)
		{
			About dlgAbout = new About();
			dlgAbout.ShowDialog();
		}

		/// <summary>
		/// Closes the form and then ends the message loop.
		/// </summary>
		private void OnMenuExit(object sender, System.EventArgs args)	
		{
			// close the app
			Close ();
			Application.Exit();
		}

		/// <summary>
		/// Separators have no Tag and are skipped. Every other tag is parsed as an integer and
		/// matched against the BUTTON_ constants.
		/// </summary>
		private void OnButtonClick (object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag != null)
			{
				switch (int.Parse (e.Button.Tag as string))
				{
				case BUTTON_POINTS:
					OnMenuPoints (sender, System.EventArgs.Empty);
					break;
				case BUTTON_WIREFRAME:
					OnMenuWireframe (sender, System.EventArgs.Empty);
					break;
				case BUTTON_AAWIREFRAME:
					OnMenuAAWireframe (sender, System.EventArgs.Empty);
					break;
				case BUTTON_HIDDENLINE:
					OnMenuHiddenLine (sender, System.EventArgs.Empty);
					break;
				case BUTTON_FLATSHADE:
					OnMenuFlatShaded (sender, System.EventArgs.Empty);
					break;
				case BUTTON_SMOOTHSHADE:
					OnMenuSmoothShaded (sender, System.EventArgs.Empty);
					break;
				case BUTTON_OPENFILE:
					OnMenuOpen (sender, System.EventArgs.Empty);
					break;
				case BUTTON_RESET:
					OnMenuResetObject (sender, System.EventArgs.Empty);
					break;
				case BUTTON_TRANS:
					OnMenuTransparency (sender, System.EventArgs.Empty);
					break;
				case BUTTON_BACKGROUND:
					OnMenuBackground (sender, System.EventArgs.Empty);
					break;
				case BUTTON_BACKFACES:
					OnMenuBackfaces (sender, System.EventArgs.Empty);
					break;
				case BUTTON_LIGHTDIALOG:
					OnMenuLightControls (sender, System.EventArgs.Empty);
					break;
				case BUTTON_LIGHT1:
					OnMenuLight1 (sender, System.EventArgs.Empty);
					break;
				case BUTTON_LIGHT2:
					OnMenuLight2 (sender, System.EventArgs.Empty);
					break;
				case BUTTON_LIGHT3:
					OnMenuLight3 (sender, System.EventArgs.Empty);
					break;
				case BUTTON_LIGHT4:
					OnMenuLight4 (sender, System.EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// Clears the six display-mode buttons, indices 5 to 10.
		/// </summary>
		private void ResetDisplayButtons ()
		{
			for (int i = BUTTON_POINTS; i <= BUTTON_SMOOTHSHADE; i++)
			{
				toolBar.Buttons [i].Pushed = false;
			}
		}

		/// <summary>
		/// Saves the bounds in the Width, Height, Top, Left order InitWindow expects. Saving is
		/// skipped when any of them is zero or negative, for example when the window sits at the
		/// screen's left edge. The maximised state is always saved.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// update the registry for the window size:
			int[] windowInfo = new int[4];
			windowInfo [0] = this.Width;
			windowInfo [1] = this.Height;
			windowInfo [2] = this.Top;
			windowInfo [3] = this.Left;
			if (Top > 0 && Left > 0 && Width > 0 && Height > 0)
				RegistryService.Instance.PutIntegerArray (REG_KEY_MAIN, REG_ITEM_WINDOW, windowInfo);

			// update the registry for the window state:
			RegistryService.Instance.PutBoolean (REG_KEY_MAIN, REG_ITEM_MAX, WindowState == FormWindowState.Maximized);
		}

		/// <summary>
		/// Both buttons can be down at once. The anchor position is set on any button press.
		/// </summary>
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_bLeftButtonDown = true;
				panel.Cursor = Cursors.NoMove2D;
			}
			if (e.Button == MouseButtons.Right)
			{
				m_bRightButtonDown = true;
				panel.Cursor = Cursors.NoMove2D;
			}
			m_beginX = e.X;
			m_beginY = e.Y;
		}

		/// <summary>
		/// Nothing happens unless a button is held. inv_fov works out to (10 - 5) + 2.5 = 7.5 and
		/// scales panning.
		/// </summary>
		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bLeftButtonDown || m_bRightButtonDown)
			{
				float	fovNear = 5.0f;
				float	inv_fov = (10.0f - fovNear) + 5.0f / 2.0f;

				if (m_bRightButtonDown)
				{
					// With both buttons held, horizontal movement drives Z rotation at half a unit
					// per pixel. Moving 10 px left adds 5.
					if (m_bLeftButtonDown)
						m_renderer.Rotation.Z += (m_beginX - e.X) / 2.0f;
					else
					{
						// Right button alone: vertical movement changes X rotation and horizontal
						// movement changes Y rotation, each at half a unit per pixel.
						m_renderer.Rotation.X -= (m_beginY - e.Y) / 2.0f;
						m_renderer.Rotation.Y -= (m_beginX - e.X) / 2.0f;
					}
				}
				else if (m_bLeftButtonDown)
				{
					// Left button pans the object. For a move of less than half the view, dragging
					// up 15 px gives 15 / 7.5, so Y grows by 2. Dragging right 15 px gives X -=
					// -15 / 7.5, so X also grows by 2.
					if (m_beginY - e.Y < m_renderer.Height / 2)
						m_renderer.Position.Y += (m_beginY - e.Y) / inv_fov;
					else
						m_renderer.Position.Y -= (m_beginY - e.Y) / inv_fov;
					if (m_beginX - e.X < m_renderer.Width / 2)
						m_renderer.Position.X -= (m_beginX - e.X) / inv_fov;
					else
						m_renderer.Position.X += (m_beginX - e.X) / inv_fov;
				}
				
				m_beginX = e.X;
				m_beginY = e.Y;
				m_renderer.Invalidate();
			}
		}

		/// <summary>
		/// The cursor is restored only once both buttons are up.
		/// </summary>
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_bLeftButtonDown = false;
			}
			if (e.Button == MouseButtons.Right)
			{
				m_bRightButtonDown = false;
			}
			if (!m_bLeftButtonDown && !m_bRightButtonDown)
			{
				panel.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The wheel delta is turned into a factor of delta / 100. A notch of 120 multiplies the
		/// scale by 1.2, and -120 divides it by 1.2.
		/// </summary>
		private void OnMouseWheel (object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				m_renderer.Scaling *= e.Delta * 0.01f;
			}
			else
			{
				m_renderer.Scaling /= -e.Delta * 0.01f;
			}
			m_renderer.Invalidate ();
		}

		/// <summary>
		/// Only file drops from the shell are accepted, shown as a copy.
		/// </summary>
		private void OnDragOver (object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent (DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Dropped files are taken as given, and dropped folders add their top-level .lwo files
		/// without looking into subfolders. The result replaces the browse list and starts at index
		/// 0. buildFileList is false so loading the first file keeps that list.
		/// </summary>
		private void OnDragDrop (object sender, DragEventArgs e)
		{
			// Get the list of files
			string[] data = e.Data.GetData (DataFormats.FileDrop) as string[];
			if (data != null) 
			{
				// Now build a complete file list from both files
				// and directories
				ArrayList fileList = new ArrayList (16);
				foreach (string dropped in data)
				{
					if (File.Exists (dropped) && !Directory.Exists (dropped))
						fileList.Add (dropped);
					else if (Directory.Exists (dropped))
					{
						string[] objFiles = Directory.GetFiles (dropped, "*.lwo");
						foreach (string file in objFiles)
						{
							if (File.Exists (file))
								fileList.Add (file);
						}
					}
				}
				// save the list as a string array:
				m_filelist = (string[])fileList.ToArray (typeof (string));
				m_nFileListIndex = 0;

				// load the first object file:
				if (m_filelist.Length > 0)
					LoadFile (m_filelist [m_nFileListIndex], false);
			}
		}

		/// <summary>
		/// The GL contexts are released before the designer components, and only when disposing
		/// with components present.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// free the OpenGL contexts
				m_renderer.DestroyContexts ();
				// free GUI resources
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container ();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BELVONORForm));
			this.statusBar = new System.Windows.Forms.StatusBar ();
			this.panel = new System.Windows.Forms.Panel ();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog ();
			this.toolBar = new System.Windows.Forms.ToolBar ();
			this.sep0 = new System.Windows.Forms.ToolBarButton ();
			this.openButton = new System.Windows.Forms.ToolBarButton ();
			this.sep1 = new System.Windows.Forms.ToolBarButton ();
			this.resetButton = new System.Windows.Forms.ToolBarButton ();
			this.sep2 = new System.Windows.Forms.ToolBarButton ();
			this.pointsButton = new System.Windows.Forms.ToolBarButton ();
			this.wireframeButton = new System.Windows.Forms.ToolBarButton ();
			this.aawireframeButton = new System.Windows.Forms.ToolBarButton ();
			this.hiddenlineButton = new System.Windows.Forms.ToolBarButton ();
			this.flatshadeButton = new System.Windows.Forms.ToolBarButton ();
			this.smoothshadeButton = new System.Windows.Forms.ToolBarButton ();
			this.sep3 = new System.Windows.Forms.ToolBarButton ();
			this.transButton = new System.Windows.Forms.ToolBarButton ();
			this.backfaceButton = new System.Windows.Forms.ToolBarButton ();
			this.backgroundButton = new System.Windows.Forms.ToolBarButton ();
			this.sep4 = new System.Windows.Forms.ToolBarButton ();
			this.lightsButton = new System.Windows.Forms.ToolBarButton ();
			this.light1Button = new System.Windows.Forms.ToolBarButton ();
			this.light2Button = new System.Windows.Forms.ToolBarButton ();
			this.light3Button = new System.Windows.Forms.ToolBarButton ();
			this.light4Button = new System.Windows.Forms.ToolBarButton ();
			this.imageList = new System.Windows.Forms.ImageList (this.components);
			this.colorPicker = new System.Windows.Forms.ColorDialog ();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog ();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 371);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(408, 20);
			this.statusBar.TabIndex = 0;
			this.statusBar.Text = "Ready.";
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel.Location = new System.Drawing.Point(0, 50);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(408, 320);
			this.panel.TabIndex = 1;
			// 
			// openFileDialog
			// 
			this.openFileDialog.AddExtension = false;
			this.openFileDialog.DefaultExt = "lwo";
			this.openFileDialog.Filter = "Lightwave objects (*.lwo)|*.lwo|All files (*.*)|*.*";
			this.openFileDialog.Title = "Select Object File...";
			// 
			// toolBar
			// 
			this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.sep0,
																					   this.openButton,
																					   this.sep1,
																					   this.resetButton,
																					   this.sep2,
																					   this.pointsButton,
																					   this.wireframeButton,
																					   this.aawireframeButton,
																					   this.hiddenlineButton,
																					   this.flatshadeButton,
																					   this.smoothshadeButton,
																					   this.sep3,
																					   this.transButton,
																					   this.backfaceButton,
																					   this.backgroundButton,
																					   this.sep4,
																					   this.lightsButton,
																					   this.light1Button,
																					   this.light2Button,
																					   this.light3Button,
																					   this.light4Button});
			this.toolBar.ButtonSize = new System.Drawing.Size(20, 20);
			this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 24);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(409, 28);
			this.toolBar.TabIndex = 2;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnButtonClick);
			// 
			// sep0
			// 
			this.sep0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// openButton
			// 
			this.openButton.ImageIndex = 0;
			this.openButton.Tag = "1";
			this.openButton.ToolTipText = "Open File...";
			// 
			// sep1
			// 
			this.sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// resetButton
			// 
			this.resetButton.ImageIndex = 7;
			this.resetButton.Tag = "3";
			this.resetButton.ToolTipText = "Reset object settings";
			// 
			// sep2
			// 
			this.sep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// pointsButton
			// 
			this.pointsButton.ImageIndex = 1;
			this.pointsButton.Tag = "5";
			this.pointsButton.ToolTipText = "Display object points";
			// 
			// wireframeButton
			// 
			this.wireframeButton.ImageIndex = 2;
			this.wireframeButton.Tag = "6";
			this.wireframeButton.ToolTipText = "Display object as a wireframe";
			// 
			// aawireframeButton
			// 
			this.aawireframeButton.ImageIndex = 3;
			this.aawireframeButton.Tag = "7";
			this.aawireframeButton.ToolTipText = "Display object as anti-aliased wireframe";
			// 
			// hiddenlineButton
			// 
			this.hiddenlineButton.ImageIndex = 4;
			this.hiddenlineButton.Tag = "8";
			this.hiddenlineButton.ToolTipText = "Display object as hidden-line wireframe";
			// 
			// flatshadeButton
			// 
			this.flatshadeButton.ImageIndex = 5;
			this.flatshadeButton.Tag = "9";
			this.flatshadeButton.ToolTipText = "Display object with flat shading";
			// 
			// smoothshadeButton
			// 
			this.smoothshadeButton.ImageIndex = 6;
			this.smoothshadeButton.Tag = "10";
			this.smoothshadeButton.ToolTipText = "Display object with smooth shading";
			// 
			// sep3
			// 
			this.sep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// transButton
			// 
			this.transButton.ImageIndex = 10;
			this.transButton.Tag = "12";
			this.transButton.ToolTipText = "Enable or disable transparency";
			// 
			// backfaceButton
			// 
			this.backfaceButton.ImageIndex = 8;
			this.backfaceButton.Tag = "13";
			this.backfaceButton.ToolTipText = "Enable or disable back face display";
			// 
			// backgroundButton
			// 
			this.backgroundButton.ImageIndex = 9;
			this.backgroundButton.Tag = "14";
			this.backgroundButton.ToolTipText = "Change background colour";
			// 
			// sep4
			// 
			this.sep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// lightsButton
			// 
			this.lightsButton.ImageIndex = 12;
			this.lightsButton.Tag = "16";
			this.lightsButton.ToolTipText = "Show the Light Controls dialog";
			// 
			// light1Button
			// 
			this.light1Button.ImageIndex = 13;
			this.light1Button.Pushed = true;
			this.light1Button.Tag = "17";
			this.light1Button.ToolTipText = "Toggle Light 1";
			// 
			// light2Button
			// 
			this.light2Button.ImageIndex = 14;
			this.light2Button.Tag = "18";
			this.light2Button.ToolTipText = "Toggle Light 2";
			// 
			// light3Button
			// 
			this.light3Button.ImageIndex = 15;
			this.light3Button.Tag = "19";
			this.light3Button.ToolTipText = "Toggle Light 3";
			// 
			// light4Button
			// 
			this.light4Button.ImageIndex = 16;
			this.light4Button.Tag = "20";
			this.light4Button.ToolTipText = "Toggle Light 4";
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// colorPicker
			// 
			this.colorPicker.AnyColor = true;
			this.colorPicker.Color = System.Drawing.Color.DarkGray;
			this.colorPicker.FullOpen = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Jpeg Files (*.jpg)|*.jpg|Bitmap Files (*.bmp)|*.bmp|PNG Files (*.png)|*.png|Tiff Files (*.tif)|*.tif";
			this.saveFileDialog.Title = "Save Image File...";
			// 
			// BELVONORForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 391);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.statusBar);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(300, 400);
			this.Name = "BELVONORForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WELNEDEX";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
