using System;
using System.Collections;
using System.IO;
using Crownwood.Magic.Menus;


namespace WELNEDEX.Services
{
	/// <summary>
	/// Maintains a most recently used (MRU) list of filenames. This list is persisted between sessions.
	/// </summary>
	public sealed class MRUFileListService
	{
		//
		// Properties
		//

		public static MRUFileListService Instance
		{
			get
			{
				return s_service;
			}
		}
		
		//
		// Member Functions
		//

		public void SetParentMenu(BELVONORForm welnedex, MenuCommand parent)
		{
			// Both arguments are required. Until this succeeds, m_parentMenu stays null and
			// AddFile and RemoveFile do nothing.
			if (welnedex != null && parent != null)
			{
				m_welnedexForm = welnedex;
				m_parentMenu = parent;
				
				RebuildMenus();
			}
		}


		public void AddFile(string filename)
		{
			if (filename != null && m_parentMenu != null)
			{
				// Removing first keeps each filename in the list only once, so re-adding a file
				// moves it to the top.
				m_MRUlist.Remove(filename);
				m_MRUlist.Insert(0, filename);
			
				// Drops the oldest entries from the end. For example, a 13th entry at index 12 is
				// removed.
				while (m_MRUlist.Count > MAX_LENGTH)
				{
					m_MRUlist.RemoveAt(MAX_LENGTH);
				}
				
				SaveMRUList();
				RebuildMenus();
			}
		}
		
		
		public void RemoveFile(string filename)
		{
			if (m_parentMenu != null)
			{
				m_MRUlist.Remove(filename);
				SaveMRUList();
				RebuildMenus();
			}
		}
		
		
		private void RebuildMenus()
		{
			m_parentMenu.MenuCommands.Clear();
			
			int		n = 0;
			
			foreach (string filename in m_MRUlist)
			{
				MenuCommand	menu = new MenuCommand(ShortenPathname(filename), new EventHandler(OnFileClick));
				// Tag holds the list index that OnFileClick uses to find the filename. The menus
				// are rebuilt after every list change so these indices stay in step.
				menu.Tag = n++;
				m_parentMenu.MenuCommands.Add(menu);
			}
			
			m_parentMenu.Enabled = (m_MRUlist.Count != 0);			// Disable menu if no MRU files
		}
		
		
		private void SaveMRUList()
		{
			string[]	mru = (string[])m_MRUlist.ToArray(typeof(string));
			
			RegistryService.Instance.PutStringArray(REG_KEY, REG_NAME, mru);
		}

		
		private void OnFileClick(object sender, EventArgs args)
		{
			MenuCommand		menu = (MenuCommand)sender;
			
			m_welnedexForm.LoadFile((string)m_MRUlist[(int)menu.Tag], true);
		}

		
		/// <summary>
		/// Paths of up to 64 characters are returned unchanged. Longer ones have middle parts
		/// replaced by "...", keeping the root and the filename where possible.
		/// </summary>
		public static string ShortenPathname(string pathname)
		{
			int		maxLength	= 64;
			
			if (pathname.Length <= maxLength)		// No need to shorten?
			{
				return pathname;
			}
			
			// Extract the drive letter:\ or network path\ and the rest of the path
			
			string	root		= Path.GetPathRoot(pathname);
			// A drive root such as "C:\" is 3 characters and already ends with a separator. A
			// longer root gets one added so the Substring below skips past it.
			if (root.Length > 3)
			{
				root += Path.DirectorySeparatorChar;
			}

			string	path		= pathname.Substring(root.Length);
			string[]	parts	= path.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar } );
			
			int	lastIndex	= parts.GetLength(0)-1;
			
			if (parts.GetLength(0) == 1)			// Only 1 part: nothing much we can do
			{
				if (parts[0].Length > 5)
				{
					if ((root.Length + 6) >= maxLength)
					{
						return root + parts[0].Substring(0,   3) + "...";
					}
					else
					{
						return pathname.Substring(0, maxLength-3) + "...";
					}
				}

				return pathname;
			}
			
			else if (root.Length + 4 + parts[lastIndex].Length > maxLength)		// Filename alone is too long: don't try to be too clever
			{
				root += "...\\";
				int		length = parts[lastIndex].Length;
				
				if (length < 6)
				{
					return root + parts[lastIndex];
				}
				else
				{
					if ((root.Length + 6) >= maxLength)
					{
						length = 3;
					}
					else
					{
						length = maxLength - root.Length - 3;
					}
					
					return root + parts[lastIndex].Substring(0, length) + "...";
				}
			}
			
			else if (parts.GetLength(0) == 2)		// Only 2 parts: all we can realistically hack off is the first part
			{
				return root + "...\\" + parts[1];
			}
								
			// Work our way through the mid-parts, looking for the longest part, which will be hacked down to "c:\foo\...".
			// If that doesn't work, widen the hacked-off section to the left and right until the path fits.
			
			int		longestLength	= 0;
			int		longestIndex	= 0;
			
			for (int n=0; n<lastIndex; n++)
			{
				if (parts[n].Length > longestLength)
				{
					longestIndex  = n;
					longestLength = parts[n].Length;
				}

			} // for n
			
			// Replacing the longest mid-part with "..." saves its length minus 3. For example, a
			// 70-character path whose longest directory is 10 characters becomes 63, which fits.
			int		workingLength	= pathname.Length - longestLength + 3;
			int		leftIndex		= longestIndex;
			int		rightIndex		= longestIndex + 1;
			
			while (workingLength > maxLength)
			{
				if (leftIndex > 0)
				{
					workingLength -= parts[--leftIndex].Length - 1;	// Ignore the slash
				}
				
				if (workingLength <= maxLength)
				{
					break;
				}
				
				if (rightIndex < lastIndex)
				{
					workingLength -= parts[rightIndex++].Length - 1;
				} 

				// Stops once no parts remain on either side to widen into, so the loop always ends
				// even if the result is still longer than maxLength.
				if (leftIndex == 0 && rightIndex == lastIndex)		// We're doing something wrong
				{
					break;
				}
				
			} // while (length)
			
			for (int n=0; n<leftIndex; n++)
			{
				root += parts[n] + "\\";
			}
			root += "...\\";
			
			for (int n=rightIndex; n<lastIndex; n++)
			{
				root += parts[n] + "\\";
			}
			root += parts[lastIndex];
			
			return root;
		}


		private MRUFileListService()
		{
			string[]	mru = RegistryService.Instance.GetStringArray(REG_KEY, REG_NAME);
			if (mru != null)
			{
				m_MRUlist.AddRange(mru);
			}
		}


		//
		// Member Variables
		//

		private const string	REG_KEY		= "MRU";
		private const string	REG_NAME	= "Files";
		private const int		MAX_LENGTH	= 12;
		
		private ArrayList		m_MRUlist		= new ArrayList();
		private BELVONORForm		m_welnedexForm		= null;
		private MenuCommand		m_parentMenu	= null;

		/// <summary>
		/// Created at type initialization, so the constructor loads the saved list from the
		/// registry before Instance is first used.
		/// </summary>
		private static MRUFileListService	s_service	= new MRUFileListService();
	}	// MRUFileListService
	
	
}	// WELNEDEX.Services
