namespace WELNEDEX.ThreeD
{
	/// <summary>
	/// The counts of a loaded object, shown in the status bar.
	/// </summary>
	public sealed class ObjectInfo
	{
		public int NumLayers = 0;
		public int NumPoints = 0;
		public int NumPolygons = 0;
		public int NumSurfaces = 0;
	}
}
