/*
 * Static helpers: a P/Invoke of SHGetSpecialFolderPath from the Windows CE coredll.dll, with
 * CSIDL_PERSONAL selecting the My Documents folder, plus a label cloner, a parity test and an
 * overwrite prompt.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Bankarama {
	/// <summary>
	/// Summary description for Util.
	/// </summary>
	public class Util {
		[DllImport("coredll.dll", SetLastError=true)]
		public static extern bool SHGetSpecialFolderPath(int hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);
		public static int CSIDL_PERSONAL = 5;
		
		#region -=Class Methods=-
		// Used by dynamic labels
		public static Label CloneLabel( Label clonee ) {
			// Copies only font, location, size and alignment; the caller sets the text and colors
			// and adds the label to a form.
			Label newLabel = new System.Windows.Forms.Label( );
            newLabel.Font  = clonee.Font;
            newLabel.Location = clonee.Location;
            newLabel.Size = clonee.Size;
            newLabel.TextAlign = clonee.TextAlign;

			return newLabel;
		}
		
		public static bool isEven( int i ) {
			return i % 2 == 0;
		}
		
		public static bool ConfirmOverwrite( string path ) {
			// Confirm overwrite if the file already exists.
			if ( File.Exists(path) ) {
				// Returns true when the file is absent or the user picks Yes; No is the default
				// button.
				DialogResult result = MessageBox.Show(
					path + " already exists.\nDo you want to replace it?",
					"Replace existing file",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2 ); // button 2 is No
				return ( result == DialogResult.Yes );
			}
			return true;
		}
		#endregion
	}
}
