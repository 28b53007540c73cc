/*
 * Describes one polygon by its vertex indices plus its surface index, face normal, optional
 * per-vertex normals and smoothing and ignore flags.
 */
using System.Text;

namespace WELNEDEX.Geometry
{
	public sealed class Polygon
	{
		private Point m_normal;

		private bool m_bIgnore = false;
		private int[] m_vertices = null;
		private Point[] m_vertexNormals = null;
		private int m_surface = 0;
		private bool m_forceSmooth = false;

		public Polygon( int[] vertices )
		{
			// The caller's array is stored, not copied, so later changes to it show through
			// Vertices.
			m_vertices = vertices;
		}

		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder( 128 );
			strBuilder.Append( "Polygon (" + m_vertices.Length + " points): " );
			// Example: vertices {4,7,9} give "Polygon (3 points): 4, 7, 9".
			for( int i = 0; i < m_vertices.Length; i++ )
			{
				strBuilder.Append( m_vertices[ i ].ToString() );
				if( i < m_vertices.Length-1 )
					strBuilder.Append( ", " );
			}
			return strBuilder.ToString();
		}

		public int VertexCount{ get{return m_vertices.Length; }}
		public int[] Vertices{ get{ return m_vertices; }}
		
		public int SurfaceIndex
		{
			get{ return m_surface; }
			set{ m_surface = value; }
		}

		/// <summary>
		/// Point is a struct, so the getter returns a copy; assign a whole Point to change the
		/// normal.
		/// </summary>
		public Point Normal
		{
			get{ return m_normal; }
			set{ m_normal = value; }
		}

		public Point[] VertexNormals
		{
			get{ return m_vertexNormals; }
			set{ m_vertexNormals = value; }
		}

		public bool ForceSmoothing
		{
			get{ return m_forceSmooth; }
			set{ m_forceSmooth = value; }
		}

		public bool Ignore
		{
			get{ return m_bIgnore; }
			set{ m_bIgnore = value; }
		}
	}
}
