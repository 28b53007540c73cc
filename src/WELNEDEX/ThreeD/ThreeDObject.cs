/*
 * Defines the contract that concrete model types fulfil: centring and scaling, facet and vertex
 * normals, and building and freeing OpenGL display lists. It also supplies static geometry helpers
 * used while building their data. Several helpers take polygons whose vertices are indices into a
 * separate point array. ObjectInfo is per-instance state that can be replaced but never set to
 * null.
 */
using System;
using System.Collections;
using WELNEDEX.Geometry;


namespace WELNEDEX.ThreeD
{
	/// <summary>
	/// Abstract base class for a model object.
	/// </summary>
	public abstract class ThreeDObject
	{
		//
		// Properties
		//

		public ObjectInfo ObjectInfo
		{
			get
			{
				return m_objectInfo;
			}
			
			set
			{
				// A null assignment is ignored. ObjectInfo therefore starts as a fresh ObjectInfo
				// and can only be replaced by another instance.
				if (value != null)
				{
					m_objectInfo = value;
				}
			}
		}

		//
		// Member Functions
		//

		public abstract void	CentreAndScale();
		public abstract void	CalculateFacetNormals();
		public abstract void	CalculateVertexNormals();
		public abstract void	BuildOpenGLDisplayLists();
		public abstract int		OpenGLListBase
		{
			get;
		}
		public abstract int		OpenGLListLength
		{
			get;
		}
		public abstract void	FreeGeometry();


		//
		// Helper functions for building up the data structures
		//

		public static Point TriangleNormal(Point v1, Point v2, Point v3)
		{
			// Returns (v3−v1) × (v2−v1) without normalising it. Its length is twice the triangle's
			// area, and its direction follows the v1, v3, v2 winding. For example, v1=(0,0,0),
			// v2=(1,0,0) and v3=(0,1,0) give (0,0,−1).
			float		bax = v3.X - v1.X;
			float		bay = v3.Y - v1.Y;
			float		baz = v3.Z - v1.Z;
			
			float		bcx = v2.X - v1.X;
			float		bcy = v2.Y - v1.Y;
			float		bcz = v2.Z - v1.Z;
			
			Point		p = new Point(bay*bcz - baz*bcy, baz*bcx - bax*bcz, bax*bcy - bay*bcx);
	
			return p;
		}


		public static Point PolygonMidPoint(Polygon poly, Point[] points)
		{		
			Point	v1, v2, v3;
			
			// Any polygon that is not a triangle is averaged as a quad. A polygon with more than
			// four vertices contributes only its first four.
			if (poly.VertexCount == 3)
			{
				v1 = points[poly.Vertices[0]];
				v2 = points[poly.Vertices[1]];
				v3 = points[poly.Vertices[2]];
				
				return new Point((v1.X + v2.X + v3.X) * 0.33333f, (v1.Y + v2.Y + v3.Y) * 0.33333f, (v1.Z + v2.Z + v3.Z) * 0.33333f);
			}
			else
			{
				Point	v4;
				
				v1 = points[poly.Vertices[0]];
				v2 = points[poly.Vertices[1]];
				v3 = points[poly.Vertices[2]];
				v4 = points[poly.Vertices[3]];
				
				return new Point((v1.X + v2.X + v3.X + v4.X) * 0.25f, (v1.Y + v2.Y + v3.Y + v4.Y) * 0.25f, (v1.Z + v2.Z + v3.Z + v4.Z) * 0.25f);
			}
		}


		public static bool IsAdjacentTo(Polygon poly1, Polygon poly2)
		{
			int		count = 0;
			
			// Counts vertices of poly1 that also appear in poly2 and stops at two. Any two shared
			// indices count as adjacent, even when they are not consecutive, such as opposite
			// corners of a shared quad.
			for (int n=0; n<poly1.VertexCount; n++)
			{
				int		point1 = poly1.Vertices[n];
				for (int p=0; p<poly2.VertexCount; p++)
				{
					if (point1 == poly2.Vertices[p])
					{
						count++;
						break;
					}
				}
				
				if (count >= 2)		// can only be adjacent too if two or more verts match
				{
					break;
				}
			}
			
			return (count >= 2);
		}
		
		
		public static Point EdgeMidPoint(Point p1, Point p2)
		{
			return new Point((p1.X + p2.X) * 0.5f, (p1.Y + p2.Y) * 0.5f, (p1.Z + p2.Z) * 0.5f);
		}
		
		
		public static Point AveragePoint(Point p1, Point p2, Point p3, Point p4)
		{
			return new Point((p1.X + p2.X + p3.X + p4.X) * 0.25f, (p1.Y + p2.Y + p3.Y + p4.Y) * 0.25f, (p1.Z + p2.Z + p3.Z + p4.Z) * 0.25f);
		}
		
		
		public static Point AveragePoint(Point p1, Point p2, Point p3)
		{
			return new Point((p1.X + p2.X + p3.X) * 0.333333f, (p1.Y + p2.Y + p3.Y) * 0.333333f, (p1.Z + p2.Z + p3.Z) * 0.333333f);
		}

		
		public static Point AveragePoint(Point p1, Point p2)
		{
			return new Point((p1.X + p2.X) * 0.5f, (p1.Y + p2.Y) * 0.5f, (p1.Z + p2.Z) * 0.5f);
		}
		
		
		public static Point Normalize(Point v)
		{
			float		len = (float)Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
			
			// A zero-length vector is returned unchanged, so there is no division by zero. A
			// length of exactly 1 skips the division. For example, (3,0,4) has length 5 and
			// becomes (0.6,0,0.8).
			if (len != 0f && len != 1f)
			{
				v.X = v.X / len;
				v.Y = v.Y / len;
				v.Z = v.Z / len;
			}
			
			return v;
		}
		

		public static float DotProduct(Point u, Point v)
		{
			return (u.X * v.X + u.Y * v.Y + u.Z * v.Z);
		}


		public static bool IsConcave(Polygon polygon, Point[] points)
		{
			float	bax,  bay,  baz;
			float	bcx,  bcy,  bcz;
			float	norm, sign;
			int		aSign	= 0;
			bool	start	= true;
	
			// Tests consecutive vertex triples n, n+1, n+2 without wrapping, so the triples that
			// span the last and first vertices are never checked. A triangle yields a single
			// triple and is never reported as concave.
			for (int n=0; n<polygon.VertexCount-2; n++)
			{
				bax = points[polygon.Vertices[n]].X - points[polygon.Vertices[n+1]].X;
				bay = points[polygon.Vertices[n]].Y - points[polygon.Vertices[n+1]].Y;
				baz = points[polygon.Vertices[n]].Z - points[polygon.Vertices[n+1]].Z;
				
				bcx = points[polygon.Vertices[n+1]].X - points[polygon.Vertices[n+2]].X;
				bcy = points[polygon.Vertices[n+1]].Y - points[polygon.Vertices[n+2]].Y;
				bcz = points[polygon.Vertices[n+1]].Z - points[polygon.Vertices[n+2]].Z;

				// V cross W

				norm = bay*bcz - baz*bcy + baz*bcx - bax*bcz + bax*bcy - bay*bcx;
				
				if (start)
				{
					start = false;
					// norm is the sum of the cross product's X, Y and Z components. Zero counts as
					// negative. A later triple whose sign differs from the first triple's marks
					// the polygon as concave.
					aSign = norm > 0 ? 1 : -1;
				}
				else
				{
					sign = norm > 0 ? 1 : -1;
					
					if (sign != aSign)
					{
						return true;
					}
				}
			}
			
			return false;
		}


		public static void PopulateAdjacentPolygons(ArrayList polygons)
		{
			
		}
		
		
		public static void PopulatePolygonEdgeMap(ArrayList polygons, EdgeMap edgeMap)
		{
			int		polyCount = polygons.Count;
			
			for (int p=0; p<polyCount; p++)
			{
				Polygon		poly = (Polygon)polygons[p];
				int			vertCount = poly.VertexCount;
				
				for (int v=0; v<vertCount; v++)
				{
					int		start = poly.Vertices[v];
					int		end;
					
					// The last vertex closes the loop back to vertex 0. For example, a quad
					// 4,7,9,2 adds the edges 4→7, 7→9, 9→2 and 2→4.
					if (v < vertCount - 1)
					{
						end = poly.Vertices[v+1];
					}
					else
					{
						end = poly.Vertices[0];
					}
					
					// Edges are recorded against the polygon's position p in the list, so
					// reordering the list afterwards leaves the map pointing at the wrong
					// polygons.
					edgeMap.AddPolyForEdge(start, end, p);
				}
			}
		}
		
		
		//
		// Member Variables
		//

		private ObjectInfo			m_objectInfo	= new ObjectInfo();
		
	}	// ThreeDObject

}	// WELNEDEX.ThreeD
