/*
 * Builds the path of a folder named after the application inside the application-data special
 * folder, and can create it. Any failure returns an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Bankarama
{
	public class AppDataDir
	{
		private enum CSIDL
		{
			CSIDL_DESKTOP = 0, 
			CSIDL_PROGRAMS = 2,
			CSIDL_PERSONAL = 5, 
			CSIDL_FAVORITES_GRYPHON = 6, 
			CSIDL_STARTUP = 7, 
			CSIDL_APPDATA = 0x001a 
		}

		public static String getAppDataDir(string appName, bool createIfNotThere)
		{
			try
			{
				// A 255-character buffer receives the folder path, and everything from the first
				// NUL onward is cut off.
				String pathName = "".PadLeft(255, ' ');
				System.Text.StringBuilder pathBuff = new System.Text.StringBuilder(pathName);
				Util.SHGetSpecialFolderPath(0, pathBuff, (int)CSIDL.CSIDL_APPDATA, true);
				pathName = pathBuff.ToString();
				if (pathName.IndexOf('\0') > -1)
				{
					pathName = pathName.Substring(0, pathName.IndexOf('\0'));
				}

				pathName += "\\" + appName;

				if (createIfNotThere && !Directory.Exists(pathName))
				{
					Directory.CreateDirectory(pathName);
				}
				return pathName;
			}
			catch (System.Exception)
			{
				return "";
			}
		}
	}
}
