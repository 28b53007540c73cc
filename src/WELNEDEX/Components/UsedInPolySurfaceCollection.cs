/*
 * Stores polygon and surface indices as pairs in two parallel lists and returns the polygons
 * paired with a given surface.
 */
using System.Collections;

namespace WELNEDEX.Components
{
	/// <summary>
	/// The polygons that use one vertex, each with its surface.
	/// </summary>
	public sealed class UsedInPolySurfaceCollection
	{
		/// <summary>
		/// Entry i here pairs with entry i of m_surfaces, so both lists must grow together.
		/// </summary>
		private ArrayList m_polys = new ArrayList( 4 );
		private ArrayList m_surfaces = new ArrayList( 4 );

		public void AddUsedIn( int polyIndex, int surfaceIndex )
		{
			m_polys.Add( polyIndex );
			m_surfaces.Add( surfaceIndex );
		}

		public int[] GetPolysWithSurface( int surfaceIndex )
		{
			ArrayList polys = new ArrayList( m_polys.Count );
			for( int i = 0; i < m_polys.Count; i++ )
			{
				// With pairs (3,1), (5,2), (7,1), surface 1 yields {3, 7}.
				if( (int) m_surfaces[ i ] == surfaceIndex )
					polys.Add( m_polys[ i ] );
			}
			// Yields an empty array when nothing matches.
			return (int[]) polys.ToArray( typeof( int ) );
		}
	}
}
