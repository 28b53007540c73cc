/*
 * A 3D vector as a reference type with public float fields, buildable from a Point.
 */
namespace WELNEDEX.Geometry
{
	public sealed class Vector
	{
		public float X = 0f;
		public float Y = 0f;
		public float Z = 0f;

		public Vector()
		{
			
		}

		public Vector( float x, float y, float z )
		{
			X = x;
			Y = y;
			Z = z;
		}

		public Vector( Point v )
		{
			X = v.X;
			Y = v.Y;
			Z = v.Z;
		}
	}
}
