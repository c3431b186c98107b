/*
 * Static helpers that show warning message boxes when saving or renaming an account fails. Each
 * one has a single OK button.
 */
using System.Windows.Forms;
namespace Bankarama
{
	public class ExceptionHandlers
	{
		public static void HandleSaveAccountException()
		{
			MessageBox.Show("Unable to save account.\n\n" +
	            "You may not have write access to this file or directory, or the file name may be too long.",
	            "Save Account",
	            MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		public static void HandleRenameAccountException()
		{
			MessageBox.Show("Unable to rename account.\n\n" +
				"You may not have write access to this file or directory, or the file name may be too long.",
				"Rename Account",
				MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}
        
		/// <summary>
		/// This shows nothing, so a failed preferences save produces no message.
		/// </summary>
		public static void HandleSavePreferencesException()
		{
		}
	}
}
