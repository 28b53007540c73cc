/*
 * Exposes display and import settings as typed properties over the registry category REG_KEY,
 * using the RegistryService singleton. Nothing is cached. Every getter opens the key and reads
 * afresh, and every setter writes at once, creating the key if it is missing. When a value is
 * absent, or its stored text is not in a valid format, the getter returns its hard-coded default,
 * so callers never need to seed the registry first.
 */
using System.Drawing;


namespace WELNEDEX.Services
{
	/// <summary>
	/// Maintains application properties. These settings are persisted to the registry between sessions.
	/// </summary>
	public sealed class PropertiesService
	{
		//
		// Properties
		//

		public static PropertiesService Instance
		{
			get
			{
				return s_service;
			}
		}


		/// <summary>
		/// Defaults to true when nothing is stored. Each boolean property below repeats this
		/// read-with-default pattern and differs only in value name and default. PutBoolean hands a
		/// bool to RegistryKey.SetValue, which stores it as the text "True" or "False", and
		/// Convert.ToBoolean reads that text back. A hand-edited value such as "yes" throws
		/// FormatException inside GetBoolean and yields the default.
		/// </summary>
		public bool AutoScale
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_AUTOSCALE, true);
			}

			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_AUTOSCALE, value);
			}
		}


		public bool AutoCentre
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_AUTOCENTRE, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_AUTOCENTRE, value);
			}
		}


		/// <summary>
		/// The value is stored and returned as a plain integer. No range is checked, so whatever a
		/// setter writes is read back unchanged.
		/// </summary>
		public int KeyRotation
		{
			get
			{
				return RegistryService.Instance.GetInteger(REG_KEY, PROP_KEYROTATION, 5);
			}
			
			set
			{
				RegistryService.Instance.PutInteger(REG_KEY, PROP_KEYROTATION, value);
			}
		}

		
		public float KeyScaling
		{
			get
			{
				// The scale is stored as an integer in thousandths, so an absent value gives 1100
				// / 1000 = 1.1.
				int		scaling = RegistryService.Instance.GetInteger(REG_KEY, PROP_KEYSCALE, 1100);
				
				return (float)scaling/1000.0f;
			}
			
			set
			{
				// The cast truncates toward zero, so any precision beyond three decimals is lost:
				// 1.2345 becomes 1234 and reads back as 1.234.
				int		scaling = (int)(value * 1000.0f);
				
				RegistryService.Instance.PutInteger(REG_KEY, PROP_KEYSCALE, scaling);
			}
		}


		public bool Tesselate
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_TESSELATE, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_TESSELATE, value);
			}
		}


		public bool ShowPoints
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SHOWPOINTS, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SHOWPOINTS, value);
			}
		}


		public bool ShowLines
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SHOWLINES, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SHOWLINES, value);
			}
		}


		public bool ShowTris
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SHOWTRIS, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SHOWTRIS, value);
			}
		}


		public bool ShowQuads
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SHOWQUADS, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SHOWQUADS, value);
			}
		}


		public bool ShowPolys
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SHOWPOLYS, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SHOWPOLYS, value);
			}
		}


		public int DisplayMode
		{
			get
			{
				return RegistryService.Instance.GetInteger(REG_KEY, PROP_DISPLAYMODE, 4);
			}
			
			set
			{
				RegistryService.Instance.PutInteger(REG_KEY, PROP_DISPLAYMODE, value);
			}
		}
		
		
		public bool Transparency
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_TRANSPARENCY, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_TRANSPARENCY, value);
			}
		}

		public bool BackFaces
		{
			get
			{
				// Unlike most flags here, this one defaults to false, as ApplyWeights does.
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_BACKFACES, false);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_BACKFACES, value);
			}
		}		
		
		
		public bool ResetObject
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_RESETGEOM, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_RESETGEOM, value);
			}
		}
		
		public Color BackgroundColour
		{
			get
			{
				// GetIntegerArray returns null when the value is absent. It turns any entry that
				// is not a valid integer into 0.
				int[]	colours = RegistryService.Instance.GetIntegerArray(REG_KEY, PROP_BACKGROUND);
				// Any count other than exactly three, such as a hand-edited two-entry value, falls
				// through to the mid-grey default.
				if (colours != null && colours.Length == 3)
				{
					// Color.FromArgb throws ArgumentException if a stored component lies outside 0
					// to 255. Nothing here clamps the values.
					return Color.FromArgb(colours[0], colours[1], colours[2]);
				}
				
				return Color.FromArgb(128, 128, 128);
			}
			
			set
			{
				// Only red, green and blue are saved and alpha is dropped, so the getter always
				// returns an opaque colour.
				int[]	colours = { value.R, value.G, value.B };
				
				RegistryService.Instance.PutIntegerArray(REG_KEY, PROP_BACKGROUND, colours);
			}
		}

		
		public string ContentFolder
		{
			get
			{
				return RegistryService.Instance.GetString(REG_KEY, PROP_CONTENTFOLDER, string.Empty);
			}
			
			set
			{
				RegistryService.Instance.PutString(REG_KEY, PROP_CONTENTFOLDER, value);
			}
		}
		
		
		public bool Subpatch
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_SUBPATCH, true);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_SUBPATCH, value);
			}
		}
		
		
		public bool ApplyWeights
		{
			get
			{
				return RegistryService.Instance.GetBoolean(REG_KEY, PROP_WEIGHTS, false);
			}
			
			set
			{
				RegistryService.Instance.PutBoolean(REG_KEY, PROP_WEIGHTS, value);
			}
		}
		
		
		/// <summary>
		/// Defaults to 1. Like DisplayMode, the integer passes through without any validation.
		/// </summary>
		public int PatchLevel
		{
			get
			{
				return RegistryService.Instance.GetInteger(REG_KEY, PROP_PATCHLEVEL, 1);
			}
			
			set
			{
				RegistryService.Instance.PutInteger(REG_KEY, PROP_PATCHLEVEL, value);
			}
		}


		//
		// Member Functions
		//

		private PropertiesService()
		{
			
		}

		//
		// Member Variables
		//

		private const string	REG_KEY				= "Properties";
		/// <summary>
		/// These are the value names within the category. Renaming one orphans the setting already
		/// saved under the old name, which then reads as its default.
		/// </summary>
		private const string	PROP_AUTOSCALE		= "AutoScale";
		private const string	PROP_AUTOCENTRE		= "AutoCentre";
		private const string	PROP_KEYROTATION	= "KeyRotation";
		private const string	PROP_KEYSCALE		= "KeyScale";
		private const string	PROP_TESSELATE		= "Tesselate";
		private const string	PROP_SHOWPOINTS		= "ShowPoints";
		private const string	PROP_SHOWLINES		= "ShowLines";
		private const string	PROP_SHOWTRIS		= "ShowTris";
		private const string	PROP_SHOWQUADS		= "ShowQuads";
		private const string	PROP_SHOWPOLYS		= "ShowPolys";
		private const string	PROP_DISPLAYMODE	= "DisplayMode";
		private const string	PROP_TRANSPARENCY	= "Transparency";
		private const string	PROP_BACKGROUND		= "Background";
		private const string	PROP_BACKFACES		= "BackFaces";
		private const string	PROP_RESETGEOM		= "ResetGeom";
		private const string	PROP_CONTENTFOLDER	= "ContentFolder";
		private const string	PROP_SUBPATCH		= "Subpatch";
		private const string	PROP_WEIGHTS		= "Weights";
		private const string	PROP_PATCHLEVEL		= "PatchLevel";
		
		/// <summary>
		/// Created when the type is initialised, and the private constructor stops any other
		/// instance being made. The class has no fields to set up, because all of its state lives
		/// in the registry.
		/// </summary>
		private static PropertiesService	s_service	= new PropertiesService();

	}	// PropertiesService

}	// WELNEDEX.Services
