using System;
using System.IO;
using System.Text;

namespace Bankarama
{
	/// <summary>
	/// Application user preferences
	/// Filename can be changed in the future, but not data structures
	/// </summary>
	public class Preferences
	{
		protected string 	filename;
		protected string 	startupAccount = String.Empty;

		public Preferences(string _filename, string _path)
		{
			// The full path is the folder, a backslash, then the file name.
			filename = new StringBuilder().Append(_path).Append("\\").Append(_filename).ToString();

			LoadPreferences();
		}

		public string StartupAccount 
		{
			get 
			{
				return startupAccount;
			}
			set 
			{
				startupAccount = value;
			}
		}

		/*
		 * Read and write preferences
		 */

		private void LoadPreferences()
		{
			if (File.Exists(filename)) 
			{
				StreamReader r = new StreamReader(filename);
				try 
				{
					// Only the first line is read, and it holds the startup account name. For an
					// empty file ReadLine returns null, which replaces the String.Empty default.
					startupAccount = r.ReadLine();
				}
				catch (Exception)
				{
					// Read errors are reported as FileNotFoundException. In that case the reader
					// is not closed here.
					throw new FileNotFoundException("Failed to open " + filename);
				}
				r.Close();
			}
		}

		public void Save()
		{
			StreamWriter w = new StreamWriter(filename);
			// The file is rewritten in full with a single line. LoadPreferences reads the same
			// layout back.
			w.WriteLine(startupAccount);
			w.Close();
		}
	}
}
