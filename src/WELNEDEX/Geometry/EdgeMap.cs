/*
 * Maps each undirected edge between two vertex indices to an EdgeInfo naming the polygons that
 * share it.
 */
using System;
using System.Collections;

namespace WELNEDEX.Geometry
{
	public sealed class EdgeMap
	{
		private IDictionary m_map;

		public EdgeMap( int initialSize )
		{
			m_map = new Hashtable( initialSize, 1.0f );
		}

		public EdgeInfo this[ int vertex1, int vertex2 ]
		{
			get
			{
				int t;
				// Ordering the pair lets (5,2) and (2,5) both find the key "2.5".
				if( vertex1 > vertex2 )
				{
					t = vertex1;
					vertex1 = vertex2;
					vertex2 = t;
				}

				string key = vertex1.ToString() + '.' + vertex2.ToString();

				// Hashtable yields null for an edge never added.
				return (EdgeInfo) m_map[ key ];
			}
		}

		public int Count{ get{return m_map.Count; } }

		public void AddPolyForEdge( int vertex1, int vertex2, int polyIndex )
		{
			int t;
			if( vertex1 > vertex2 )
			{
				t = vertex1;
				vertex1 = vertex2;
				vertex2 = t;
			}

			string key = vertex1.ToString() + '.' + vertex2.ToString();

			// The first polygon fills PolygonIndex1; each later call overwrites PolygonIndex2, so
			// a third polygon replaces the second.
			if( !m_map.Contains( key ) )
			{
				EdgeInfo edge = new EdgeInfo();
				edge.PolygonIndex1 = polyIndex;
				m_map[key] = edge;
			}
			else
			{
				((EdgeInfo) m_map[key]).PolygonIndex2 = polyIndex;
			}
		}
	}
}
