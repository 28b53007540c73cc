/*
 * Holds a model made of layers of points and polygons, plus a table of surfaces, and prepares it
 * for OpenGL drawing. CentreAndScale moves and resizes the points in place. CalculateFacetNormals
 * gives each polygon a normal, and CalculateVertexNormals builds per-corner normals from those
 * facet normals, so it must run after them. BuildOpenGLDisplayLists then compiles one display list
 * per layer from the normals and surface settings, and it reads the vertex normals wherever a
 * surface smooths. Concave polygons go through a GLU tesselator, whose callbacks read the layer
 * and polygon held in two fields during each tesselation.
 */
using System;
using WELNEDEX.Components;
using WELNEDEX.Geometry;
using WELNEDEX.Services;

namespace WELNEDEX.ThreeD.Lightwave
{
	/// <summary>
	/// LightwaveObject Class.
	/// </summary>
	[Serializable]
	public sealed class LightwaveObject : ThreeDObject
	{
		private string[] m_tags = new string[0];
		/// <summary>
		/// First display list name from glGenLists. Layer k is compiled into list m_openGLlistBase
		/// + k, and m_openGLlistLength holds how many lists were made.
		/// </summary>
		private int m_openGLlistBase = 0;
		private int m_openGLlistLength = 0;
		private LightwaveLayer[] m_layers = new LightwaveLayer[0];
		/// <summary>
		/// The layer and polygon being fed to the tesselator. They are set just before each
		/// gluTessBeginPolygon so that OnTessVertex can look up points and normals for the indices
		/// it receives.
		/// </summary>
		private LightwaveLayer m_currentTessLayer = null;
		private Polygon m_currentTessPoly = null;
		/// <summary>
		/// Indexed by Polygon.SurfaceIndex. Out-of-range indices are reset to 0, so smoothing and
		/// drawing need at least one surface here.
		/// </summary>
		private LightwaveSurface[] m_surfaces = new LightwaveSurface[0];

		#region Virtual/Abstract Methods

		/// <summary>
		/// Finds the bounding box over the points of every layer. Depending on the AutoCentre and
		/// AutoScale settings, it then shifts the points so the box centre sits at the origin, and
		/// scales them so the largest extent becomes 45 units. Each layer's point array is changed
		/// in place.
		/// </summary>
		public override void CentreAndScale()
		{
			float lowX = float.MaxValue, highX = float.MinValue, lowY = float.MaxValue, highY = float.MinValue, lowZ = float.MaxValue, highZ = float.MinValue;

			// find model limits
			foreach( LightwaveLayer layer in m_layers )
			{
				Point[] points = layer.Points;

				for( int i = 0; i < points.Length; i++ )
				{
					if( points[i].X < lowX ) lowX = points[i].X;
					if( points[i].X > highX ) highX = points[i].X;

					if( points[i].Y < lowY ) lowY = points[i].Y;
					if( points[i].Y > highY ) highY = points[i].Y;

					if( points[i].Z < lowZ ) lowZ = points[i].Z;
					if( points[i].Z > highZ ) highZ = points[i].Z;
				}
			}

			// The centre comes from the limits found before any move; for example, X from -10 to
			// 30 gives centreX 10.
			float centreX = (lowX + highX) / 2;
			float centreY = (lowY + highY) / 2;
			float centreZ = (lowZ + highZ) / 2;

			if( PropertiesService.Instance.AutoCentre )
			{
				foreach( LightwaveLayer layer in m_layers )
				{
					Point[] points = layer.Points;

					for( int i = 0; i < points.Length; i++ )
					{
						points[i].X -= centreX;
						points[i].Y -= centreY;
						points[i].Z -= centreZ;
					}
				}
			}

			// Centring does not change the spans, so the limits found before the move still give
			// the right size.
			float diffX = highX - lowX;
			float diffY = highY - lowY;
			float diffZ = highZ - lowZ;

			// 1 / (d / 45) is 45 / d for the largest span d, and ties fall through to the later
			// checks. For example, spans of X 10, Y 20 and Z 90 take the Z branch and give a scale
			// of 0.5, so Z spans 45 afterwards.
			float scale = 1;

			if( diffY > diffX )
			{
				if( diffZ > diffY ) scale = 1 / ( diffZ / 45 );
				else scale = 1 / ( diffY / 45 );
			}
			else
			{
				if( diffZ > diffX ) scale = 1 / ( diffZ / 45 );
				else scale = 1 / ( diffX / 45 );
			}

			// Scaling is about the origin, so without AutoCentre the model's offset from the
			// origin is scaled along with its size.
			if( PropertiesService.Instance.AutoScale )
			{
				foreach( LightwaveLayer layer in m_layers )
				{
					Point[] points = layer.Points;

					for( int i = 0; i < points.Length; i++ )
					{
						points[i].X *= scale;
						points[i].Y *= scale;
						points[i].Z *= scale;
					}
				}
			}
		}

		/// <summary>
		/// Sets Polygon.Normal for every polygon with three or more vertices by summing triangle
		/// normals over a fan. Points and lines keep whatever normal they had. The sum is left
		/// unnormalised, and CalculateVertexNormals normalises it before comparing.
		/// </summary>
		public override void CalculateFacetNormals()
		{
			foreach( LightwaveLayer layer in m_layers )
			{
				for( int i = 0; i < layer.Polygons.Length; i++ )
				{
					Polygon poly = layer.Polygons[i];

					if( poly.VertexCount > 2 )
					{
						Point pt1 = layer.Points[poly.Vertices[0]];
						Point pt2 = layer.Points[poly.Vertices[1]];
						Point pt3 = layer.Points[poly.Vertices[poly.VertexCount - 1]];

						// The first triangle uses the first, second and last corners. For a quad
						// a,b,c,d this gives (d,b,a), and the loop then adds (b,d,c).
						Point normal = TriangleNormal( pt3, pt2, pt1 );
						// add the rest of the fan from the second point, so that a notch at the first corner cannot turn the normal round
						for( int j = 2; j < poly.VertexCount - 1; j++ )
						{
							Point fan = TriangleNormal( pt2, layer.Points[poly.Vertices[j + 1]], layer.Points[poly.Vertices[j]] );
							normal.X += fan.X; normal.Y += fan.Y; normal.Z += fan.Z;
						}
						poly.Normal = normal;
					}
				}
			}
		}

		/// <summary>
		/// Builds per-corner normals for polygons that have three or more vertices and are not
		/// ignored. A first pass maps each point index to the polygons, and their surfaces, that
		/// use it. A second pass handles each corner: it starts from the polygon's own unit normal,
		/// then adds the unit normals of other polygons on the same surface that share that point
		/// and lie within the surface's MaxSmoothing angle.
		/// </summary>
		public override void CalculateVertexNormals()
		{
			foreach( LightwaveLayer layer in m_layers )
			{
				int vcount = layer.Points.Length;
				int pcount = layer.Polygons.Length;
				// One entry per point, created on first use. Points used by no qualifying polygon
				// stay null.
				UsedInPolySurfaceCollection[] vctable = new UsedInPolySurfaceCollection[vcount];

				for( int i = 0; i < pcount; i++ )
				{
					Polygon poly = layer.Polygons[i];

					if( poly.VertexCount > 2 && !poly.Ignore )
					{
						for( int j = 0; j < poly.VertexCount; j++ )
						{
							int vertex = poly.Vertices[j];

							if( vctable[vertex] == null ) vctable[vertex] = new UsedInPolySurfaceCollection();
							vctable[vertex].AddUsedIn( i, poly.SurfaceIndex );
						}
					}
				}

				Point tempPoly = new Point( 0f, 0f, 0f );
				Point tempPoint = new Point( 0.0f, 0.0f, 0.0f );

				for( int i = 0; i < pcount; i++ )
				{
					Polygon poly = layer.Polygons[i];

					if( poly.VertexCount > 2 && !poly.Ignore )
					{
						Point[] vnormals = new Point[poly.VertexCount];

						if( poly.SurfaceIndex >= m_surfaces.Length )
						{
							if( BELVONORForm.DEBUG ) System.Diagnostics.Trace.WriteLine( "WARNING: Found unknown surface index: " + poly.SurfaceIndex );
							// Writing 0 back into the polygon means later passes, including
							// display list building, also use surface 0.
							poly.SurfaceIndex = 0;
						}

						LightwaveSurface surface = m_surfaces[poly.SurfaceIndex];
						double maxSmoothing = surface.MaxSmoothing;
						// Math.Cos takes MaxSmoothing as an angle in radians. A neighbour counts
						// when the dot product of the unit normals is at least this value. For
						// example, 0.5 gives about 0.878, so a neighbour 30 degrees away (dot
						// about 0.866) is left out. With the default of 0, only neighbours facing
						// the same direction count.
						double cosMaxSmoothing = Math.Cos( maxSmoothing );

						for( int j = 0; j < poly.VertexCount; j++ )
						{
							int vertex = poly.Vertices[j];
							UsedInPolySurfaceCollection vc = vctable[vertex];

							if( vc == null ) throw new Exception( "Unable to find 'UsedInPolySurfaceCollection' for vertex index: " + vertex );
							Point normal = new Point( poly.Normal );
							normal = Normalize( normal );
							tempPoly.CopyFrom( normal );

							// Only polygons with the same surface index are blended, so an edge
							// between two surfaces keeps a hard crease.
							foreach( int polyIndex in vc.GetPolysWithSurface( poly.SurfaceIndex ) )
							{
								if( polyIndex != i )
								{
									tempPoint.CopyFrom( layer.Polygons[polyIndex].Normal );
									tempPoint = Normalize( tempPoint );

									if( DotProduct( tempPoly, tempPoint ) >= cosMaxSmoothing )
									{
										normal.X += tempPoint.X;
										normal.Y += tempPoint.Y;
										normal.Z += tempPoint.Z;
									}
								}
							}

							// Stored as a sum of unit normals, not rescaled to unit length.
							vnormals[j] = normal;
						}

						poly.VertexNormals = vnormals;
					}
				}
			}
		}

		/// <summary>
		/// Compiles one display list per layer in GL_COMPILE mode. A default material is set at the
		/// start of each list and set again whenever the surface changes. Each polygon gets its own
		/// glBegin/glEnd pair, chosen from its vertex count and the Show settings. When Tesselate
		/// is on, concave polygons of five or more vertices go to the GLU tesselator instead. Needs
		/// a current OpenGL context.
		/// </summary>
		public override void BuildOpenGLDisplayLists()
		{
			float[] diffuseColour = new float[]{ 1.0f, 1.0f, 1.0f, 1.0f };
			float[] specularColour = new float[] { 0.0f, 0.0f, 0.0f, 1.0f };
			float[] emissionLight = new float[] { 0.0f, 0.0f, 0.0f, 1.0f };
			float shininess = 32.0f;
			float transparency = 0.0f;
			double[] vertex = new double[3];

			bool doPoints = PropertiesService.Instance.ShowPoints;
			bool doLines = PropertiesService.Instance.ShowLines;
			bool doTris = PropertiesService.Instance.ShowTris;
			bool doQuads = PropertiesService.Instance.ShowQuads;
			bool doPolys = PropertiesService.Instance.ShowPolys;
			bool tesselate = PropertiesService.Instance.Tesselate;

			// generate some display lists names
			m_openGLlistBase = Tao.OpenGl.Gl.glGenLists( m_layers.Length );

			// create new tesselator
			Tao.OpenGl.Glu.GLUtesselator tess = Tao.OpenGl.Glu.gluNewTess();

			// These delegates route the GLU begin, vertex and end callbacks to glBegin,
			// glNormal3f/glVertex3f and glEnd. The tesselated pieces are therefore recorded into
			// whichever list is open at the time.
			Tao.OpenGl.Glu.TessBeginCallback dTessBeginDelegate = new Tao.OpenGl.Glu.TessBeginCallback( OnTessBegin );
			Tao.OpenGl.Glu.TessVertexCallback dTessVertexDelegate = new Tao.OpenGl.Glu.TessVertexCallback( OnTessVertex );
			Tao.OpenGl.Glu.TessEndCallback dTessEndDelegate = new Tao.OpenGl.Glu.TessEndCallback( OnTessEnd );

			// get a C-style callback for each of the delegates supplied
			Tao.OpenGl.Glu.gluTessCallback( tess, Tao.OpenGl.Glu.GLU_TESS_BEGIN, dTessBeginDelegate );
			Tao.OpenGl.Glu.gluTessCallback( tess, Tao.OpenGl.Glu.GLU_TESS_VERTEX, dTessVertexDelegate );
			Tao.OpenGl.Glu.gluTessCallback( tess, Tao.OpenGl.Glu.GLU_TESS_END, dTessEndDelegate );

			for( int layerIndex = 0; layerIndex < m_layers.Length; layerIndex++ )
			{
				LightwaveLayer layer = m_layers[layerIndex];

				Tao.OpenGl.Gl.glNewList( m_openGLlistBase + layerIndex, Tao.OpenGl.Gl.GL_COMPILE );

				Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_SPECULAR, specularColour ); // specular colour
				Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_SHININESS, new float[] { shininess, shininess, shininess } ); //shininess
				Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_EMISSION, emissionLight ); // emissive colour
				Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_DIFFUSE, diffuseColour ); // diffuse colour

				Tao.OpenGl.Gl.glColor4f( 0.75f, 0.75f, 0.75f, 1f );

				// -1 matches no surface, so the first drawn polygon of each layer always loads its
				// surface's material.
				int curSurface = -1;
				int polyCount = layer.Polygons.Length;

				for( int polyIndex = 0; polyIndex < polyCount; polyIndex++ )
				{
					Polygon poly = layer.Polygons[polyIndex];
					int vertexCount = poly.VertexCount;
					bool tesselatePoly = false;
					bool skipRender = poly.Ignore;

					if( !skipRender )
					{
						// Picks the primitive by vertex count. A disabled kind sets skipRender, so
						// neither glBegin nor glEnd is issued for that polygon.
						switch( vertexCount )
						{
							case 1:
								if( doPoints ) Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_POINTS );
								else skipRender = true;
								break;
							case 2:
								if( doLines ) Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_LINES );
								else skipRender = true;
								break;
							case 3:
								if( doTris ) Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_TRIANGLES );
								else skipRender = true;
								break;
							case 4:
								if( doQuads ) Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_QUADS );
								else skipRender = true;
								break;
							default:
								if( doPolys )
								{
									// When tesselating, no glBegin is issued here, because the
									// tesselator's begin callback opens its own primitives.
									if( tesselate ) tesselatePoly = IsConcave( poly, layer.Points );
									else tesselatePoly = false;

									if( !tesselatePoly ) Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_POLYGON );
								}
								else skipRender = true;
								break;
						}
					}

					if( !skipRender )
					{
						if( poly.SurfaceIndex != curSurface )
						{
							// Same fallback to surface 0 as in CalculateVertexNormals.
							if( poly.SurfaceIndex >= m_surfaces.Length )
							{
								if( BELVONORForm.DEBUG ) System.Diagnostics.Trace.WriteLine( "WARNING: Found unknown surface index: " + poly.SurfaceIndex );
								poly.SurfaceIndex = 0;
							}

							curSurface = poly.SurfaceIndex;

							// Diffuse is colour times Diffusion; the defaults give 0.75 * 0.8 =
							// 0.6 per channel. Shininess is Glossiness times 128, so the default
							// 0.4 gives 51.2.
							LightwaveSurface surface = m_surfaces[poly.SurfaceIndex];

							// set up diffuse colour first
							diffuseColour[0] = surface.Colour.Red * surface.Diffusion;
							diffuseColour[1] = surface.Colour.Green * surface.Diffusion;
							diffuseColour[2] = surface.Colour.Blue * surface.Diffusion;
							// set up specular colour next
							specularColour[0] = surface.Specular;
							specularColour[1] = surface.Specular;
							specularColour[2] = surface.Specular;
							// set some emissive (luminous) light properties
							emissionLight[0] = surface.Luminosity;
							emissionLight[1] = surface.Luminosity;
							emissionLight[2] = surface.Luminosity;
							// finally, set some shininess
							shininess = surface.Glossiness * 128;

							Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_SPECULAR, specularColour ); // specular colour
							Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_SHININESS, new float[] { shininess, shininess, shininess } ); //shininess
							Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_EMISSION, emissionLight ); // emissive colour
							Tao.OpenGl.Gl.glMaterialfv( Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_DIFFUSE, diffuseColour ); // diffuse colour

							// Alpha is 1 minus Transparency; for example, 0.25 gives 0.75.
							transparency = surface.Transparency;
							Tao.OpenGl.Gl.glColor4f( surface.Colour.Red * surface.Diffusion,
														surface.Colour.Green * surface.Diffusion,
														surface.Colour.Blue * surface.Diffusion,
														1.0f - transparency );
						}


						// handle tesselated polygons
						if( tesselatePoly )
						{
							// The callbacks read these fields, so they must be set before any
							// gluTessVertex call for this polygon.
							m_currentTessLayer = layer;
							m_currentTessPoly = poly;

							LightwaveSurface surface = m_surfaces[poly.SurfaceIndex];
							if( surface.Smoothing || poly.ForceSmoothing )
							{
								Tao.OpenGl.Glu.gluTessBeginPolygon( tess, IntPtr.Zero );
								for( int j = 0; j < vertexCount; j++ )
								{
									int currentVertexIndex = poly.Vertices[j];
									Point vnormal = poly.VertexNormals[j];
									// The front pass gives the negated normal and sends the
									// vertices in stored order. The double-sided pass below
									// reverses the vertex order and uses the normal as stored.
									Tao.OpenGl.Glu.gluTessNormal( tess, -vnormal.X, -vnormal.Y, -vnormal.Z );

									Point point = layer.Points[currentVertexIndex];
									vertex[0] = point.X;
									vertex[1] = point.Y;
									vertex[2] = point.Z;

									// The per-vertex data pointer carries the point index, not an
									// address, and OnTessVertex turns it back into an index.
									Tao.OpenGl.Glu.gluTessVertex( tess, vertex, new IntPtr( currentVertexIndex ) );
								}

								Tao.OpenGl.Glu.gluTessEndPolygon( tess );

								if( surface.DoubleSided )
								{
									Tao.OpenGl.Glu.gluTessBeginPolygon( tess, IntPtr.Zero );
									for( int j = vertexCount - 1; j >= 0; j-- )
									{
										int currentVertexIndex = poly.Vertices[j];
										Point vnormal = poly.VertexNormals[j];
										Tao.OpenGl.Glu.gluTessNormal( tess, vnormal.X, vnormal.Y, vnormal.Z );

										Point point = layer.Points[currentVertexIndex];
										vertex[0] = point.X;
										vertex[1] = point.Y;
										vertex[2] = point.Z;

										Tao.OpenGl.Glu.gluTessVertex( tess, vertex, new IntPtr( currentVertexIndex ) );
									}

									Tao.OpenGl.Glu.gluTessEndPolygon( tess );
								}
							}
							else
							{
								Tao.OpenGl.Glu.gluTessBeginPolygon( tess, IntPtr.Zero );
								Tao.OpenGl.Glu.gluTessNormal( tess, -poly.Normal.X, -poly.Normal.Y, -poly.Normal.Z );

								for( int j = 0; j < vertexCount; j++ )
								{
									int currentVertexIndex = poly.Vertices[j];
									Point point = layer.Points[currentVertexIndex];
									vertex[0] = point.X;
									vertex[1] = point.Y;
									vertex[2] = point.Z;

									Tao.OpenGl.Glu.gluTessVertex( tess, vertex, new IntPtr( currentVertexIndex ) );
								}

								Tao.OpenGl.Glu.gluTessEndPolygon( tess );

								if( surface.DoubleSided )
								{
									Tao.OpenGl.Glu.gluTessBeginPolygon( tess, IntPtr.Zero );
									Tao.OpenGl.Glu.gluTessNormal( tess, poly.Normal.X, poly.Normal.Y, poly.Normal.Z );

									for( int j = vertexCount - 1; j >= 0; j-- )
									{
										int currentVertexIndex = poly.Vertices[j];
										Point point = layer.Points[currentVertexIndex];
										vertex[0] = point.X;
										vertex[1] = point.Y;
										vertex[2] = point.Z;

										Tao.OpenGl.Glu.gluTessVertex( tess, vertex, new IntPtr( currentVertexIndex ) );
									}

									Tao.OpenGl.Glu.gluTessEndPolygon( tess );
								}
							}
						}
						else
						{
							LightwaveSurface surface = m_surfaces[poly.SurfaceIndex];
							if( surface.Smoothing || poly.ForceSmoothing )
							{
								// Vertices are sent last to first for the front face.
								for( int j = vertexCount - 1; j >= 0; j-- )
								{
									int iVertex = poly.Vertices[j];
									// Points and lines have no vertex normals, so a normal is only
									// sent for three or more vertices.
									if( vertexCount > 2 )
									{
										Point vnormal = poly.VertexNormals[j];
										Tao.OpenGl.Gl.glNormal3f( vnormal.X, vnormal.Y, vnormal.Z );
									}

									Point point = layer.Points[iVertex];
									Tao.OpenGl.Gl.glVertex3f( point.X, point.Y, point.Z );
								}

								if( surface.DoubleSided && vertexCount > 2 )
								{
									// Triangles and quads can take the reversed copy inside the
									// same glBegin, since every 3 or 4 vertices start a new
									// primitive. GL_POLYGON would treat all 2n vertices as one
									// polygon, so it is closed and reopened first.
									if( vertexCount > 4 ) { Tao.OpenGl.Gl.glEnd(); Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_POLYGON ); }
									for( int j = 0; j < vertexCount; j++ )
									{
										int iVertex = poly.Vertices[j];
										if( vertexCount > 2 )
										{
											Point vnormal = poly.VertexNormals[j];
											Tao.OpenGl.Gl.glNormal3f( vnormal.X, vnormal.Y, vnormal.Z );
										}

										Point point = layer.Points[iVertex];
										Tao.OpenGl.Gl.glVertex3f( point.X, point.Y, point.Z );
									}
								}
							}
							else
							{
								// Set the Normal
								if( vertexCount > 2 ) Tao.OpenGl.Gl.glNormal3f( poly.Normal.X, poly.Normal.Y, poly.Normal.Z );

								// Loop through the counter-clockwise vertexes they love so much and render them
								for( int j = vertexCount - 1; j >= 0; j-- )
								{
									int iVertex = poly.Vertices[j];
									Point point = layer.Points[iVertex];
									Tao.OpenGl.Gl.glVertex3f( point.X, point.Y, point.Z );
								}

								// if double-sided, go back the other way
								if( surface.DoubleSided && vertexCount > 2 )
								{
									// Same restart of GL_POLYGON as in the smoothing branch.
									if( vertexCount > 4 ) { Tao.OpenGl.Gl.glEnd(); Tao.OpenGl.Gl.glBegin( Tao.OpenGl.Gl.GL_POLYGON ); }
									Tao.OpenGl.Gl.glNormal3f( poly.Normal.X, poly.Normal.Y, poly.Normal.Z );
									for( int j = 0; j < vertexCount; j++ )
									{
										int iVertex = poly.Vertices[j];
										Point point = layer.Points[iVertex];
										Tao.OpenGl.Gl.glVertex3f( point.X, point.Y, point.Z );
									}
								}
							}

							// Closes the primitive opened in the switch, or the one reopened for a
							// double-sided polygon.
							Tao.OpenGl.Gl.glEnd();
						}
					}
				}

				Tao.OpenGl.Gl.glEndList();
			}

			// delete the tesselator after use
			Tao.OpenGl.Glu.gluDeleteTess( tess );

			// Set only after all lists have been compiled.
			m_openGLlistLength = m_layers.Length;
		}

		/// <summary>
		/// Drops all layer geometry. Lists already compiled are held by OpenGL and can still be
		/// drawn through OpenGLListBase.
		/// </summary>
		public override void FreeGeometry()
		{
			m_layers = new LightwaveLayer[ 0 ];
		}

		#endregion

		#region Private Methods

		private void OnTessBegin( int val )
		{
			Tao.OpenGl.Gl.glBegin( val );
		}

		/// <summary>
		/// Maps the index back to the polygon's corner with Array.IndexOf, so a point repeated
		/// within one polygon gets the normal of its first corner.
		/// </summary>
		private void OnTessVertex( IntPtr ptr )
		{
			int val = ptr.ToInt32();
			Point normal = m_currentTessPoly.Normal;
			if( m_surfaces[m_currentTessPoly.SurfaceIndex].Smoothing || m_currentTessPoly.ForceSmoothing ) normal = m_currentTessPoly.VertexNormals[Array.IndexOf( m_currentTessPoly.Vertices, val )];
			Tao.OpenGl.Gl.glNormal3f( normal.X, normal.Y, normal.Z );
			Tao.OpenGl.Gl.glVertex3f( m_currentTessLayer.Points[val].X, m_currentTessLayer.Points[val].Y, m_currentTessLayer.Points[val].Z );
		}

		private void OnTessEnd()
		{
			Tao.OpenGl.Gl.glEnd();
		}

		#endregion

		#region Properties

		public override int OpenGLListBase
		{
			get { return m_openGLlistBase; }
		}

		public override int OpenGLListLength
		{
			get { return m_openGLlistLength; }
		}

		/// <summary>
		/// The setters here ignore null, so these arrays are never null.
		/// </summary>
		public string[] Tags
		{
			get{ return m_tags; }
			set
			{
				if( value != null ) m_tags = value;
			}
		}

		public LightwaveLayer[] Layers
		{
			get{ return m_layers; }
			set
			{
				if( value != null ) m_layers = value;
			}
		}

		public LightwaveSurface[] Surfaces
		{
			get{ return m_surfaces; }
			set
			{
				if( value != null ) m_surfaces = value;
			}
		}
		
		#endregion

		/// <summary>
		/// Layers are numbered from 1 in the text.
		/// </summary>
		public override string ToString()
		{
			string str = "LightwaveObject with " + m_surfaces.Length + " surfaces and " + m_layers.Length + " Layers\n";

			for( int i = 0; i < m_layers.Length; i++ )
			{
				str += "Layer: " + ( i + 1 );
				str += "\n  " + m_layers[i].Points.Length + " points";
				str += "\n  " + m_layers[i].Polygons.Length + " polys\n";
			}

			return str;
		}
	}
}
