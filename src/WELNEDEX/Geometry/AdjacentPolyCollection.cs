/*
 * Collects the distinct indices of polygons adjacent to one polygon in an array sized to its
 * vertex count, which never grows.
 */
namespace WELNEDEX.Geometry
{
	public sealed class AdjacentPolyCollection
	{
		private int m_index = 0;
		private int[] m_adjacent = null;
		public AdjacentPolyCollection( Polygon poly )
		{
			m_adjacent = new int[ poly.VertexCount ];
		}

		public void AddAdjacentIndex( int polyIndex )
		{
			for( int i = 0; i < m_index; i++ )
			{
				if( m_adjacent[ i ] == polyIndex )
					return;
			}
			m_adjacent[ m_index++ ] = polyIndex;
		}

		/// <summary>
		/// Returns the backing array itself; only the first Count slots are filled.
		/// </summary>
		public int[] GetAdjacentPolys()
		{
			return m_adjacent;
		}

		public int Count{ get{ return m_index; } }
	}
}
