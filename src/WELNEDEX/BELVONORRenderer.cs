using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using Tao.OpenGl;

using WELNEDEX.Services;
using WELNEDEX.ThreeD;
using WELNEDEX.Geometry;


namespace WELNEDEX {

/// <summary>
/// Draws one ThreeDObject from its OpenGL display lists, with one on/off flag per list. Back-face
/// culling, transparency, background colour and display mode are stored in PropertiesService and
/// applied to the GL state when set.
/// </summary>
public sealed class BELVONORRenderer : BELVONORControl {

  private bool m_bRender = true;
  private DisplayMode m_displayMode = DisplayMode.SmoothShade;

  private ThreeDObject m_3dObject = null;
  private ArrayList m_activeLayers = new ArrayList();
    
  /// <summary>
  /// Y starts at 180 and ResetObject restores 180. GLDraw negates Y before rotating.
  /// </summary>
  private Vector m_rotation = new Vector(0f, 180f, 0f);
  private Vector m_position = new Vector();
  private float m_scale = 1f;

  // default values for OpenGL lights
  private const float Light1Intensity = 1f;
  private const float Light2Intensity = 0.3f;
  private const float Light3Intensity = 0.3f;
  private const float Light4Intensity = 0.3f;
  private const float Light1Specular = 0.7f;
  private const float Light2Specular = 0.3f;
  private const float Light3Specular = 0.5f;
  private const float Light4Specular = 0.1f;
  
  private static ColourTriple Light1Colour = new ColourTriple(1f, 1f, 1f);
  private static ColourTriple Light2Colour = new ColourTriple(1f, 1f, 1f);
  private static ColourTriple Light3Colour = new ColourTriple(0.9f, 0.9f, 1f);
  private static ColourTriple Light4Colour = new ColourTriple(1f, 1f, 0.9f);
  private static WELNEDEX.Geometry.Point Light1Position = new WELNEDEX.Geometry.Point(-100f, 100f, 150f);
  private static WELNEDEX.Geometry.Point Light2Position = new WELNEDEX.Geometry.Point(100f, 100f, 150f);
  private static WELNEDEX.Geometry.Point Light3Position = new WELNEDEX.Geometry.Point(0f, -100f, 150f);
  private static WELNEDEX.Geometry.Point Light4Position = new WELNEDEX.Geometry.Point(0f, 0f, 200f);


  /// <summary>
  /// Set up the OpenGL rendering context.
  /// </summary>
  public void SetupGLContext() {
    
    if (BELVONORForm.DEBUG) {
      Trace.WriteLine("BELVONORRenderer::SetupGLContext()");
    }

    // set the shade model to smooth shaded model
		Gl.glShadeModel(Gl.GL_SMOOTH);
    // background colour
    Color background = this.BackgroundColour;
    // Colour channels 0..255 are scaled to 0..1, so R=128 gives about 0.502. Clear alpha is 0.
    Gl.glClearColor(background.R/255.0f, background.G/255.0f, background.B/255.0f, 0.0f);
    // set depth buffer value
    Gl.glClearDepth(1.0);
    // enable hidden surface removal : depth testing with less than equal depth test
    Gl.glEnable(Gl.GL_DEPTH_TEST);
    
    // enable face culling unless back faces are to be shown
    if (PropertiesService.Instance.BackFaces) {
      Gl.glDisable(Gl.GL_CULL_FACE);
    }
    else {
      Gl.glEnable(Gl.GL_CULL_FACE);
    }

    // One-sided lighting
    Gl.glLightModeli(Gl.GL_LIGHT_MODEL_TWO_SIDE, 0);
    // Set the type of depth-test
    Gl.glDepthFunc(Gl.GL_LEQUAL);
    // Default polygon mode to filled triangles
    Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
    
    // Some nice perspective and smoothing for high-quality display.

    Gl.glHint(Gl.GL_POLYGON_SMOOTH_HINT, Gl.GL_NICEST);
    Gl.glHint(Gl.GL_LINE_SMOOTH_HINT, Gl.GL_NICEST);
    Gl.glHint(Gl.GL_POINT_SMOOTH_HINT, Gl.GL_NICEST);

    Gl.glEnable(Gl.GL_POINT_SMOOTH);
    Gl.glDisable(Gl.GL_LINE_SMOOTH);
      
    InitLights();
    
    // Enable lighting calculations
    Gl.glEnable(Gl.GL_LIGHTING);
    // Enable the color tracking so that the current color is sent to the object material properties
    Gl.glEnable(Gl.GL_COLOR_MATERIAL);
    Gl.glEnable(Gl.GL_NORMALIZE);

    // blending/alpha
    if (PropertiesService.Instance.Transparency || (DisplayMode == DisplayMode.AAWireframe)) {
      Gl.glEnable(Gl.GL_BLEND);
    }
    else {
      Gl.glDisable(Gl.GL_BLEND);
    }
    // The blend function is set even when blending is off, so later enabling GL_BLEND needs no
    // other setup.
    Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
  }

  /// <summary>
  /// Render a frame of graphics.
  /// </summary>

  public override void GLDraw() {
    // Buffers are cleared before the early return, so a frame with nothing to draw still shows the
    // background.
    Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
    
    // only render if the app is ready to render and we have an object to draw
    if (!m_bRender || (m_3dObject == null)) {
      return;
    }

    Gl.glMatrixMode(Gl.GL_MODELVIEW);
    Gl.glLoadIdentity();

    Gl.glPushMatrix();
    
    // apply user-defined transformations
    Gl.glTranslated(-m_position.X, m_position.Y, 0.0);
    // OpenGL applies these to vertices in reverse order: Z, Y and X rotation, then scale, then
    // translation. The model therefore turns and scales about its own origin before it is moved.
    Gl.glScalef(m_scale, m_scale, m_scale);
    Gl.glRotatef(m_rotation.X, 1f, 0f, 0f);
    // to make Y rotation go in right direction!
    Gl.glRotatef(-m_rotation.Y, 0f, 1f, 0f);
    Gl.glRotatef(m_rotation.Z, 0f, 0f, 1f);

    // hidden-line rendering
    if (m_displayMode == DisplayMode.HiddenLine) {
      // do not render to colour buffer 
      Gl.glColorMask(false, false, false, false);
      // build polygon facets to the depth buffer
      Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
      // render each mesh in filled mode
      CallOpenGLLists();
      
      // restore colour rendering
      Gl.glColorMask(true, true, true, true);
      // render lines showing each mesh
      Gl.glLineWidth(1.5f);
      Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_LINE);
      // render each mesh in wireframe mode
      CallOpenGLLists();
      // Restores the default width so other modes draw 1-pixel lines.
      Gl.glLineWidth(1f);
    }
    else {
      CallOpenGLLists();
    }
    
    Gl.glPopMatrix();

    Gl.glFlush ();
  }

  /// <summary>
  /// Call the display lists of all active layers.
  /// </summary>

  private void CallOpenGLLists() {
    
    // build a list of integer vertex list indices
    ArrayList al = new ArrayList(m_3dObject.OpenGLListLength);
    // m_activeLayers needs at least OpenGLListLength entries. Set3DObject keeps that by calling
    // ResetActiveLayers. Flag i controls list OpenGLListBase + i.
    for (int i = 0; i < m_3dObject.OpenGLListLength; i++) {
      if ((bool)m_activeLayers[i]) {
        al.Add(m_3dObject.OpenGLListBase + i);
      }
    }
    // convert to an array
    int[] iVertexLists = (int[])al.ToArray(typeof(int));
    // With every layer off the array is empty and nothing is drawn.
    Gl.glCallLists(iVertexLists.Length, Gl.GL_UNSIGNED_INT, iVertexLists);
  }

  /// <summary>
  /// Initialise OpenGL lights.
  /// </summary>
  private void InitLights() {
    
    // One LightInfo is reused for all four lights. A light with no registry entry gets its
    // defaults saved, so later reads such as LightsDialog find it. Lights 3 and 4 default to
    // inactive.
    LightInfo li = new LightInfo();
    
    if (!li.DeserialiseFromRegistry(LightsDialog.REG_LIGHT1)) {

      li.Colour = Light1Colour;
      li.Intensity = Light1Intensity;
      li.Specular = Light1Specular;
      li.Position = Light1Position;
      li.Active = true;

      li.SerialiseToRegistry(LightsDialog.REG_LIGHT1);
    }

    // REG_LIGHTn pairs with GL_LIGHT(n-1), matching the "Light" + index names LightsDialog builds.
    LightsDialog.UpdateGLLight(Gl.GL_LIGHT0, li);
    
    if (!li.DeserialiseFromRegistry(LightsDialog.REG_LIGHT2)) {

      li.Colour = Light2Colour;
      li.Intensity = Light2Intensity;
      li.Specular = Light2Specular;
      li.Position = Light2Position;
      li.Active = true;

      li.SerialiseToRegistry(LightsDialog.REG_LIGHT2);
    }

    LightsDialog.UpdateGLLight(Gl.GL_LIGHT1, li);
    
    if (!li.DeserialiseFromRegistry(LightsDialog.REG_LIGHT3)) {

      li.Colour = Light3Colour;
      li.Intensity = Light3Intensity;
      li.Specular = Light3Specular;
      li.Position = Light3Position;
      li.Active = false;

      li.SerialiseToRegistry(LightsDialog.REG_LIGHT3);
    }

    LightsDialog.UpdateGLLight(Gl.GL_LIGHT2, li);
    
    if (!li.DeserialiseFromRegistry(LightsDialog.REG_LIGHT4)) {

      li.Colour = Light4Colour;
      li.Intensity = Light4Intensity;
      li.Specular = Light4Specular;
      li.Position = Light4Position;
      li.Active = false;

      li.SerialiseToRegistry(LightsDialog.REG_LIGHT4);
    }

    LightsDialog.UpdateGLLight(Gl.GL_LIGHT3, li);
  }

  /// <summary>
  /// Control whether or not the context is rendered when a Refresh is called.
  /// </summary>
  [System.ComponentModel.DefaultValue(true)]
  [System.ComponentModel.Description("Determines whether the Refresh method causes the context to be rendered.")]
  public bool Render {
    get {
      return m_bRender;
    }
    set {
      m_bRender = value;
    }
  }

  /// <summary>
  /// Set the 3D object that will be rendered in the next frame of the context.
  /// </summary>
  public void Set3DObject(ThreeDObject tdObject) {
    
    // should not need to do this since we purge old objects...
    if (m_3dObject != null) {
      // The old lists are freed by base and length before the new object builds its own.
      Gl.glDeleteLists(m_3dObject.OpenGLListBase, m_3dObject.OpenGLListLength);
      m_3dObject = null;
      GC.Collect(1);
    } 
    
    // tdObject is dereferenced below and must not be null.
    m_3dObject = tdObject;
   
    // Order matters here. Normals follow centring and scaling, and display lists follow normals.
    // FreeGeometry runs only after the lists are built and the debug trace is written.
    m_3dObject.CentreAndScale();
    m_3dObject.CalculateFacetNormals();
    m_3dObject.CalculateVertexNormals();
    m_3dObject.BuildOpenGLDisplayLists();

    if (BELVONORForm.DEBUG) {
      Trace.WriteLine(m_3dObject.ToString());
    }

    m_3dObject.FreeGeometry();
    // Flags are rebuilt to the new object's list count, with every layer on.
    ResetActiveLayers();
  }

  /// <summary>
  /// Toggle whether or not the specified display list MeshLayer is rendered.
  /// </summary>
  public void ToggleLayer(int layerIndex) {
    // Indices at or past the flag count are ignored.
    if (layerIndex < m_activeLayers.Count) {
      m_activeLayers[layerIndex] = !(bool)m_activeLayers[layerIndex];
    }
  }

  /// <summary>
  /// Reset all transformations to the 3D model (rotation, scale, translation).
  /// </summary>
  public void ResetObject() {
    m_rotation.Y = 180f;
    m_rotation.X = m_rotation.Z = 0f;
    
    m_position.X = m_position.Y = m_position.Z = 0f;
    
    m_scale = 1f;
    // Resetting the object also switches every layer back on.
    ResetActiveLayers();
  }

  /// <summary>
  /// Set all display list MeshLayers to be active.
  /// </summary>
  public void ResetActiveLayers() {
    // With no object the list stays empty, and ToggleLayer then ignores every index.
    m_activeLayers.Clear();
    if (m_3dObject != null) {
      for (int i = 0; i < m_3dObject.OpenGLListLength; i++) {
        m_activeLayers.Add(true);
      }
    }
  }

  /// <summary>
  /// Set/Get the rotation to the 3D model.
  /// </summary>
  public Vector Rotation {
    get {
      return m_rotation;
    }
    set {
      m_rotation = value;
    }
  }

  /// <summary>
  /// Set/Get the position of the 3D model.
  /// </summary>
  public Vector Position {
    get {
      return m_position;
    }
    set {
      m_position = value;
    }
  }

  /// <summary>
  /// Set/Get the scaling factor of the 3D model.
  /// </summary>
  public float Scaling {
    get {
      return m_scale;
    }
    set {
      m_scale = value;
    }
  }

  /// <summary>
  /// Set/Get the mode that will be used to render the object (e.g, wireframe, filled, textured, etc).
  /// </summary>
  [System.ComponentModel.DefaultValue(DisplayMode.SmoothShade)]
  [System.ComponentModel.Description("Controls the rendering mode of the render context.")]
  public DisplayMode DisplayMode {
    get {
      return m_displayMode;
    }
    set {
      m_displayMode = value;
      // The mode is stored in PropertiesService as an int.
      PropertiesService.Instance.DisplayMode = (int)m_displayMode;

      switch (m_displayMode) {
        
        case DisplayMode.Points:

          Gl.glShadeModel(Gl.GL_FLAT);
          Gl.glDisable(Gl.GL_CULL_FACE);
          Gl.glDisable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_POINT);
          // Re-assigning Transparency reapplies the blend state for the new mode. It must come
          // after m_displayMode is set, because the setter checks DisplayMode to decide whether
          // blending may be turned off.
          Transparency = Transparency; 
          break;
        
        case DisplayMode.AAWireframe:
          
          Gl.glShadeModel(Gl.GL_FLAT);
          Gl.glDisable(Gl.GL_CULL_FACE);
          Gl.glEnable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_LINE);
          // AA wireframe always blends. The Transparency setter never disables blending while this
          // mode is active.
          Gl.glEnable(Gl.GL_BLEND);
          break;
        
        case DisplayMode.Wireframe:
          
          Gl.glShadeModel(Gl.GL_FLAT);
          Gl.glDisable(Gl.GL_CULL_FACE);
          Gl.glDisable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_LINE);
          Transparency = Transparency; 
          break;
        
        case DisplayMode.HiddenLine:
          
          Gl.glShadeModel(Gl.GL_FLAT);
          // Hidden-line mode culls back faces regardless of the BackFaces setting.
          Gl.glEnable(Gl.GL_CULL_FACE);
          Gl.glDisable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
          Transparency = Transparency; 
          break;
        
        case DisplayMode.FlatShade:
          
          Gl.glShadeModel(Gl.GL_FLAT);
          // Re-assigning BackFaces restores the stored culling choice, which Points and Wireframe
          // modes override by disabling culling.
          BackFaces = BackFaces; 
          Gl.glDisable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
          
          Transparency = Transparency; 
          break;
 
        case DisplayMode.SmoothShade:
          
          Gl.glShadeModel(Gl.GL_SMOOTH);
          BackFaces = BackFaces; 
          Gl.glDisable(Gl.GL_LINE_SMOOTH);
          Gl.glPolygonMode(Gl.GL_FRONT_AND_BACK, Gl.GL_FILL);
          
          Transparency = Transparency; 
          break;
      }
    }
  }

  /// <summary>
  /// Set/Get the cull-faces (back-face removal) flag.
  /// </summary>
  [System.ComponentModel.DefaultValue(false)]
  [System.ComponentModel.Description("Controls whether or not to render back-facing edges (edges that face away from the camera).")]
  public bool BackFaces {
    get {
      return PropertiesService.Instance.BackFaces;
    }
    set {
      PropertiesService.Instance.BackFaces = value;
      if (value) {
        Gl.glDisable(Gl.GL_CULL_FACE);
      }
      else {
        Gl.glEnable(Gl.GL_CULL_FACE);
      }
    }
  }

  /// <summary>
  /// Set/Get the transparency of the 3D object.
  /// </summary>
  [System.ComponentModel.DefaultValue(false)]
  [System.ComponentModel.Description("Controls whether or not to alpha-blend the rendered object.")]
  public bool Transparency {
    get {
      return PropertiesService.Instance.Transparency;
    }
    set {
      if (value) {
        Gl.glEnable(Gl.GL_BLEND);
      }
      else {
        // Blending stays on for antialiased lines even when transparency is turned off.
        if (DisplayMode != DisplayMode.AAWireframe) {
          Gl.glDisable(Gl.GL_BLEND);
        }
      }
      PropertiesService.Instance.Transparency = value;
    }
  }

  /// <summary>
  /// Set/Get the colour to use as the context background.
  /// </summary>
  [System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "Black")]
  [System.ComponentModel.Description("The colour to render underneath the 3D object.")]
  public System.Drawing.Color BackgroundColour {
    get {
      return PropertiesService.Instance.BackgroundColour;
    }
    set {
      PropertiesService.Instance.BackgroundColour = value;
      // Same 0..255 to 0..1 scaling as SetupGLContext, with clear alpha 0.
      Gl.glClearColor(value.R/255.0f, value.G/255.0f, value.B/255.0f, 0.0f);
    }
  }
}
}
