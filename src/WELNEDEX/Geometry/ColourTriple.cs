/*
 * Holds an RGB colour as three floats, normally 0 to 1, converting to and from 0–255 byte values,
 * int arrays and System.Drawing.Color.
 */
using System.Drawing;

namespace WELNEDEX.Geometry
{
	public sealed class ColourTriple
	{
		public const float RGB_BYTE_TO_FLOAT = ( 1.0f / 255.0f );

		public float Red = 0f;
		public float Green = 0f;
		public float Blue = 0f;

		public ColourTriple( float r, float g, float b ){ Red = r; Green = g; Blue = b; }
		public ColourTriple( int r, int g, int b ){ Red = r*RGB_BYTE_TO_FLOAT; Green = g*RGB_BYTE_TO_FLOAT; Blue = b*RGB_BYTE_TO_FLOAT; }
		/// <summary>
		/// A null array or one whose length is not 3 leaves all channels at zero.
		/// </summary>
		public ColourTriple( int[] rgb )
		{
			if( rgb != null && rgb.Length == 3 )
			{
				Red = rgb[ 0 ] * RGB_BYTE_TO_FLOAT;
				Green = rgb[ 1 ] * RGB_BYTE_TO_FLOAT;
				Blue = rgb[ 2 ] * RGB_BYTE_TO_FLOAT;
			}
		}

		public ColourTriple( Color color )
		{
			Red = color.R * RGB_BYTE_TO_FLOAT;
			Green = color.G * RGB_BYTE_TO_FLOAT;
			Blue = color.B * RGB_BYTE_TO_FLOAT;
		}

		public int[] ToRGB()
		{
			int[] rgb = new int[ 3 ];

			// Multiplying by 1/RGB_BYTE_TO_FLOAT scales back to 0–255 and the cast truncates, so
			// 0.5 gives 127.
			rgb[ 0 ] = (int) (Red * 1.0f/RGB_BYTE_TO_FLOAT);
			rgb[ 1 ] = (int) (Green * 1.0f/RGB_BYTE_TO_FLOAT);
			rgb[ 2 ] = (int) (Blue * 1.0f/RGB_BYTE_TO_FLOAT);

			return rgb;
		}

		/// <summary>
		/// Color.FromArgb throws if a channel falls outside 0–255, for example from a float above
		/// 1.
		/// </summary>
		public Color ToColor()
		{
			return Color.FromArgb( (int) (Red * 1.0f/RGB_BYTE_TO_FLOAT), 
				(int) (Green * 1.0f/RGB_BYTE_TO_FLOAT), 
				(int) (Blue * 1.0f/RGB_BYTE_TO_FLOAT) );
		}
	}
}
