using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Tao.OpenGl;
using Tao.Platform.X11;


namespace WELNEDEX {

/// <summary>
/// A control that OpenGL draws into, through GLX on the control's X11 window.
/// </summary>
public abstract class BELVONORControl : System.Windows.Forms.UserControl {

  // the near plane and the eye's distance from the origin
  private const double NearPlane = 5.0;
  /// <summary>
  /// The projection pushes the scene 110 units away, between the near plane at 5 and the far plane
  /// at 1000.
  /// </summary>
  private const double EyeDistance = 110.0;

  /// <summary>
  /// Both stay IntPtr.Zero while no context exists; DestroyContexts resets them, so calling it
  /// twice is harmless.
  /// </summary>
  private IntPtr m_display = IntPtr.Zero;
  private IntPtr m_context = IntPtr.Zero;

  [DllImport("libX11.so.6")]
  private static extern IntPtr XOpenDisplay(IntPtr displayName);
  [DllImport("libX11.so.6")]
  private static extern int XCloseDisplay(IntPtr display);
  [DllImport("libX11.so.6")]
  private static extern int XDefaultScreen(IntPtr display);
  [DllImport("libX11.so.6")]
  private static extern int XFree(IntPtr data);

  public BELVONORControl() {
    // All drawing goes through OnPaint, and ResizeRedraw repaints on resize so the viewport
    // follows the new size.
    SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque |
      ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
  }

  /// <summary>
  /// Draw a frame; the model-view matrix is the caller's.
  /// </summary>
  public abstract void GLDraw();

  /// <summary>
  /// Create the OpenGL context for the control's window and make it current.
  /// </summary>
  public void InitializeContexts() {
    // A null name opens the display named by the DISPLAY environment variable; this connection is
    // closed in DestroyContexts.
    m_display = XOpenDisplay(IntPtr.Zero);
    if (m_display == IntPtr.Zero) {
      throw new Exception("Unable to open the X display.");
    }
    // The list ends with 0, and 16 is the value for GLX_DEPTH_SIZE: at least a 16-bit depth
    // buffer.
    int[] attributes = { Glx.GLX_RGBA, Glx.GLX_DOUBLEBUFFER, Glx.GLX_DEPTH_SIZE, 16, 0 };
    IntPtr visual = Glx.glXChooseVisual(m_display, XDefaultScreen(m_display), attributes);
    if (visual == IntPtr.Zero) {
      throw new Exception("Unable to find an OpenGL visual.");
    }
    m_context = Glx.glXCreateContext(m_display, visual, IntPtr.Zero, true);
    // The visual is only needed to create the context and is freed straight after.
    XFree(visual);
    if (m_context == IntPtr.Zero || !Glx.glXMakeCurrent(m_display, Handle, m_context)) {
      throw new Exception("Unable to create the OpenGL context.");
    }
    // Mesa reads the window's size again after a swap: so the first frame
    // gets the size the control has by then, not the size it has now
    Glx.glXSwapBuffers(m_display, Handle);
  }

  /// <summary>
  /// Release and destroy the OpenGL context.
  /// </summary>
  public void DestroyContexts() {
    if (m_context != IntPtr.Zero) {
      Glx.glXMakeCurrent(m_display, IntPtr.Zero, IntPtr.Zero);
      Glx.glXDestroyContext(m_display, m_context);
      m_context = IntPtr.Zero;
    }
    if (m_display != IntPtr.Zero) {
      XCloseDisplay(m_display);
      m_display = IntPtr.Zero;
    }
  }

  /// <summary>
  /// Left empty because GL clears the whole window, so no background erase flickers under the
  /// frame.
  /// </summary>
  protected override void OnPaintBackground(PaintEventArgs e) {
  }

  protected override void OnPaint(PaintEventArgs e) {
    // Painting before InitializeContexts or after DestroyContexts draws nothing.
    if (m_context == IntPtr.Zero || !Glx.glXMakeCurrent(m_display, Handle, m_context)) {
      return;
    }
    Gl.glViewport(0, 0, Width, Height);
    Gl.glMatrixMode(Gl.GL_PROJECTION);
    Gl.glLoadIdentity();
    // Math.Max keeps a zero height from dividing by zero: width 400 and height 0 give an aspect of
    // 400.
    Glu.gluPerspective(45.0, (double)Width / Math.Max(Height, 1), NearPlane, 1000.0);
    // LightWave's coordinates are left-handed: mirror X
    Gl.glScalef(-1f, 1f, 1f);
    // The eye distance sits in the projection matrix, so resetting the model-view in GLDraw never
    // moves the camera.
    Gl.glTranslated(0.0, 0.0, -EyeDistance);
    Gl.glMatrixMode(Gl.GL_MODELVIEW);
    GLDraw();
    Glx.glXSwapBuffers(m_display, Handle);
  }
}
}
