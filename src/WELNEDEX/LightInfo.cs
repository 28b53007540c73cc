using WELNEDEX.Services;
using WELNEDEX.Geometry;


namespace WELNEDEX
{
	/// <summary>
	/// Contains all the information that specifies a light.
	/// </summary>
	public sealed class LightInfo
	{
		/**
		 * Since the registry only stores integers, this constant is the factor by which floating-point numbers are
		 * multiplied to convert them to integers.
		 */
		private const float FLOAT_TO_INT = 1000f;

		/**
		 * Registry key names.
		 */
		private const string REG_ACTIVE = "active";
		private const string REG_COLOUR = "colour";
		private const string REG_INTENSITY = "intensity";
		private const string REG_SPECULAR = "specular";
		private const string REG_POSITION = "position";



		/**
		 * Is the light on?
		 */
		public bool Active = false;

		/**
		 * The light's colour.
		 */
		public ColourTriple Colour = new ColourTriple(1f, 1f, 1f);

		/**
		 * The light's intensity.
		 */
		public float Intensity = 1f;

		/**
		 * The light's level of reflective highlight.
		 */
		public float Specular = 1f;

		/**
		 * The light's position.
		 */
		public Point Position = new Point(10f, 10f, 10f);
		
		
		/**
		 * Save this light's attributes to the registry.
		 * @param key The key under which the settings should be saved. This is a sub-key of the key
		 * specified when constructing `RegistryService'.
		 */
		public void SerialiseToRegistry(string key) {
			RegistryService.Instance.PutBoolean(key, REG_ACTIVE, Active);
			RegistryService.Instance.PutIntegerArray(key, REG_COLOUR, Colour.ToRGB());
			// The cast truncates toward zero, so an Intensity of 0.4567 is stored as 456 and reads
			// back as 0.456.
			RegistryService.Instance.PutInteger(key, REG_INTENSITY, (int) (Intensity * FLOAT_TO_INT));
			RegistryService.Instance.PutInteger(key, REG_SPECULAR, (int) (Specular * FLOAT_TO_INT));
			RegistryService.Instance.PutIntegerArray(key, REG_POSITION, PointToIntArray(Position));
		}

		/**
		 * Load this light's attributes from the registry.
		 * @param key The key whence the settings should be loaded. This is a sub-key of the key
		 * specified when constructing `RegistryService'.
		 * @return `True' if the registry contained settings for this key, otherwise `False'.
		 */
		public bool DeserialiseFromRegistry(string key) {
			// When the key is absent this returns false and leaves every field as it was.
			if(RegistryService.Instance.KeyExists(key)) {
				// Missing values use these defaults rather than the field initialisers: Active
				// true, Intensity 1.0 and Specular 0.5.
				Active = RegistryService.Instance.GetBoolean(key, REG_ACTIVE, true);
				Colour = new ColourTriple(RegistryService.Instance.GetIntegerArray(key, REG_COLOUR));
				Intensity = RegistryService.Instance.GetInteger(key, REG_INTENSITY, 1000) / FLOAT_TO_INT;
				Specular = RegistryService.Instance.GetInteger(key, REG_SPECULAR, 500) / FLOAT_TO_INT;
				// A missing array or one of the wrong length gives the origin rather than the
				// initial (10, 10, 10).
				Position = IntArrayToPoint(RegistryService.Instance.GetIntegerArray(key, REG_POSITION));
				return true;
			}

			return false;
		}
		
		
		#region Support methods
		
		/// <summary>
		/// Each coordinate is scaled like the scalar values, so (1.5, -2, 0.25) becomes {1500,
		/// -2000, 250}.
		/// </summary>
		private int[] PointToIntArray(Point point) {
			int[] result = new int[3];
			result[0] = (int) (point.X * FLOAT_TO_INT);
			result[1] = (int) (point.Y * FLOAT_TO_INT);
			result[2] = (int) (point.Z * FLOAT_TO_INT);
			return result;
		}
		
		private Point IntArrayToPoint(int[] vals) {
			// Only an array of exactly three elements is accepted.
			if(vals != null && vals.Length == 3)
				return new Point(vals[0] / FLOAT_TO_INT, vals[1] / FLOAT_TO_INT, vals[2] / FLOAT_TO_INT);
			else
				return new Point(0f, 0f, 0f);
		}
		
		#endregion
		
	}
	
}
