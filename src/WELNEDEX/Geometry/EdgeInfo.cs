/*
 * Records the two polygons sharing one edge; -1 marks an unset field.
 */
namespace WELNEDEX.Geometry
{
	public sealed class EdgeInfo
	{
		public int PolygonIndex1 = -1;
		public int PolygonIndex2 = -1;
		public int EdgePointIndex = -1;

		public EdgeInfo()
		{
			
		}
	}
}
