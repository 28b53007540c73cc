/*
 * Holds the shading settings of one surface, which LightwaveObject reads for material colours,
 * transparency, the smoothing angle and double-sided drawing.
 */
using System;
using WELNEDEX.Geometry;

namespace WELNEDEX.ThreeD.Lightwave
{
	/// <summary>
	/// LightwaveSurface Class.
	/// </summary>
	[Serializable]
	public sealed class LightwaveSurface
	{
		#region Properties
		
		public ColourTriple Colour = new ColourTriple( 0.75f, 0.75f, 0.75f );
		public float Diffusion = 0.8f;
		public float Luminosity = 0.0f;
		public float Specular = 0.0f;
		public float Transparency = 0.0f;
		public float Glossiness = 0.4f;
		public float MaxSmoothing = 0.0f;
		public bool Smoothing = false;
		public bool DoubleSided = false;

		#endregion
	}
}
