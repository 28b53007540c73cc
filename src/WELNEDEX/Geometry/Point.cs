/*
 * A 3D coordinate as a value type, so assignment and passing copy all three components.
 */
namespace WELNEDEX.Geometry
{
	public struct Point
	{
		public float X;
		public float Y;
		public float Z;

		public Point( float x, float y, float z )
		{
			X = x;
			Y = y;
			Z = z;
		}

		public Point( Point p )
		{
			X = p.X;
			Y = p.Y;
			Z = p.Z;
		}

		public void CopyFrom( Point p )
		{
			X = p.X;
			Y = p.Y;
			Z = p.Z;
		}

		/// <summary>
		/// Compares components with exact float equality, so values differing only by rounding are
		/// unequal.
		/// </summary>
		public override bool Equals( object obj )
		{
			if( obj is Point )
			{
				Point p = (Point) obj;
				return p.X == X && p.Y == Y && p.Z == Z;
			}

			return false;
		}

		public override string ToString()
		{
			return "(" + X + "," + Y + "," + Z + ")";
		}
	}
}
