using System;
using Microsoft.Win32;


namespace WELNEDEX.Services
{
	/// <summary>
	/// <para>The <c>RegistryService</c> class offers a way for the application to persist settings
	/// to the registry.</para>
	/// 
	/// <para>All settings are persisted to a category - this is mapped to a registry key within the
	/// application root key - and a name, which is used to identify the setting within the category.
	/// This strategy can be used by all classes that need to persist any information with which the user
	/// is not expected to interact, but it is not well suited to settings that should be user
	/// configurable.</para>
	///
	/// <para>When persisting a setting, if there is no current registry key for that setting then it
	/// will automatically be created.</para>
	/// </summary>
	public sealed class RegistryService
	{
		//
		// Properties
		//

		public static RegistryService Instance
		{
			get
			{
				return s_service;
			}
		}


		//
		// Member Functions
		//

		private RegistryService()
		{
		}


		/// <summary>
		/// Writes under HKEY_CLASSES_ROOT, not the application key. Both the lower- and upper-case
		/// extensions are mapped to the same WELNEDEX.Document entry.
		/// </summary>
		public void RegisterFileTypes(string appPath)
		{
			RegistryKey	keyLWO		= Registry.ClassesRoot.CreateSubKey(".lwo");
			keyLWO.SetValue(null, "WELNEDEX.Document");
			keyLWO.Close();
			
			keyLWO		= Registry.ClassesRoot.CreateSubKey(".LWO");
			keyLWO.SetValue(null, "WELNEDEX.Document");
			keyLWO.Close();

			RegistryKey	keyWELNEDEX		= Registry.ClassesRoot.CreateSubKey("WELNEDEX.Document");
			keyWELNEDEX.SetValue(null, "WELNEDEX Object File");
			
			RegistryKey	keyDefIcon	= keyWELNEDEX.CreateSubKey("DefaultIcon");
			// Keeps the directory of appPath including its trailing backslash. For example,
			// "C:\App\x.exe" gives "C:\App\". If appPath has no backslash, LastIndexOf returns -1
			// and iconPath is empty.
			string		iconPath	= appPath.Substring(0, appPath.LastIndexOf('\\') + 1);
			keyDefIcon.SetValue(null, iconPath + "BELVONOR.ico");
			keyDefIcon.Close();

			RegistryKey	keyOpen		= keyWELNEDEX.CreateSubKey(@"shell\open");
			keyOpen.SetValue(null, "Open with WELNEDEX...");
			RegistryKey	keyCommand	= keyOpen.CreateSubKey("command");
			// The executable path and %1 are each quoted, so paths containing spaces arrive as
			// single arguments.
			keyCommand.SetValue(null, "\"" + appPath + "\" \"%1\"");
			keyCommand.Close();
			keyOpen.Close();

			keyWELNEDEX.Close();
		}

		
		public bool KeyExists(string key)
		{
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				readKey.Close();
			}
			
			return (readKey != null);		
		}


		public string GetString(string key, string name, string defaultVal)
		{
			string	retVal = defaultVal;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				object	val = readKey.GetValue(name, defaultVal);
				// val is null only when the name is missing and defaultVal is null. retVal then
				// stays defaultVal.
				if (val != null)				// "Users with write access have been known to remove data stored in the registry"
				{
					retVal = val.ToString();
				}
				readKey.Close();
			}
			
			return retVal;
		}


		public int GetInteger(string key, string name, int defaultVal)
		{
			int		retVal = defaultVal;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				try
				{
					// The finally block closes the key even on this early return. A stored value
					// that fails to parse falls through to defaultVal.
					return Convert.ToInt32(readKey.GetValue(name, defaultVal));
				}
				catch (FormatException)
				{

				}
				finally
				{
					readKey.Close();
				}
			
			}
			
			return retVal;
		}


		public bool GetBoolean(string key, string name, bool defaultVal)
		{
			bool	retVal = defaultVal;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				try
				{
					return Convert.ToBoolean(readKey.GetValue(name, defaultVal));
				}
				catch (FormatException)
				{

				}
				finally
				{
					readKey.Close();
				}
			
			}
			
			return retVal;
		}


		public string[] GetStringArray(string key, string name)
		{
			string[]	retVal = null;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				// Null when the category or name is missing, or when the stored value is not a
				// string array.
				retVal = readKey.GetValue(name) as string[];
				readKey.Close();
			}
			
			return retVal;
		}


		public int[] GetIntegerArray(string key, string name)
		{
			int[]		retVal = null;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				string[]	array = readKey.GetValue(name) as string[];
				readKey.Close();
				
				if (array != null)
				{
					retVal = new int[array.Length];
					
					for (int n=0; n<array.Length; n++)		// Convert form string to integer
					{
						try
						{
							// An entry that fails to parse is left as 0 in the result.
							retVal[n] = Convert.ToInt32(array[n]);
						}
						catch (FormatException)
						{
				
						}
					}
				}
			}
			
			return retVal;
		}
		
		
		public byte[] GetBinary(string key, string name)
		{
			byte[]	retVal = null;
			
			RegistryKey		readKey = GetReadableKey(key);
			
			if (readKey != null)
			{
				retVal = readKey.GetValue(name) as byte[];
				readKey.Close();
			}
			
			return retVal;
		}


		public void PutString(string key, string name, string val)
		{
			SetValue(key, name, val);
		}


		public void PutInteger(string key, string name, int val)
		{
			SetValue(key, name, val);
		}
		
		
		public void PutBoolean(string key, string name, bool val)
		{
			SetValue(key, name, val);
		}


		public void PutStringArray(string key, string name, string[] val)
		{
			SetValue(key, name, val);
		}
		
		
		public void PutIntegerArray(string key, string name, int[] val)
		{
			string[]	array = new string[val.Length];
			
			for (int n=0; n<array.Length; n++)		// Convert from integer to string
			{
				try
				{
					array[n] = val[n].ToString();
				}
				catch (FormatException)
				{
		
				}
			}
			
			SetValue(key, name, array);
		}


		public void PutBinary(string key, string name, byte[] val)
		{
			SetValue(key, name, val);
		}
		
		
		private RegistryKey GetWritableKey(string key)
		{
			RegistryKey		rootKey		= Registry.CurrentUser.CreateSubKey(ROOT_KEY);
			RegistryKey		writableKey	= rootKey.CreateSubKey(key);
			rootKey.Close();
			
			return writableKey;
		}


		private RegistryKey GetReadableKey(string key)
		{
			// CreateSubKey creates the application root key if it is absent, so even a read leaves
			// that key in place.
			RegistryKey		rootKey		= Registry.CurrentUser.CreateSubKey(ROOT_KEY);
			// OpenSubKey opens read-only and returns null when the category does not exist.
			// Callers treat that as "no setting".
			RegistryKey		readableKey	= rootKey.OpenSubKey(key);
			rootKey.Close();
			
			return readableKey;
		}
		

		private void SetValue(string key, string name, object val)
		{
			// Creates the category key on first write, as the class summary describes.
			RegistryKey		subKey = GetWritableKey(key);
			
			subKey.SetValue(name, val);
			subKey.Close();
		}


		//
		// Member Variables
		//

		private const string	ROOT_KEY	= @"Software\DraleVio\BELVONOR2";
		
		private static RegistryService	s_service	= new RegistryService();

	}	// RegistryService
	
}	// WELNEDEX.Services
