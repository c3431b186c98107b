using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bankarama
{
	/// <summary>
	/// This class lets you set the Windows Mobile input mode
	/// </summary>
	public class SetInputMode
	{
		public static int EIM_SPELL = 0;
		public static int EIM_AMBIG = 1;
		public static int EIM_NUMBERS = 2;
		public static int EIM_TEXT = 3;

		public static int EIMMF_SETCLR_SHIFT = 0x10000;
		public static int EIMMF_SETCLR_CAPSLOCK = 0x20000;
		public static int EIMMF_SHIFT = 0x1000000;
		public static int EIMMF_CAPSLOCK = 0x2000000;

		private static int EM_SETINPUTMODE = 0x00DE;
		private static int GW_CHILD = 5;

		[DllImport("coredll.dll")]
		private static extern int GetCapture();

		[DllImport("coredll.dll")]
		private static extern int GetWindow(int hWnd, int uCmd);

		[DllImport("coredll.dll")]
		private static extern int SendMessage(int hWnd, int msg, int wParam, int lParam);

		public static void Set(Control c, int mode)
		{
			// Capturing the mouse lets GetCapture return the control's window handle without a
			// Handle property; it is released at once, so later taps reach their own targets.
			c.Capture = true;
			int hWnd = GetCapture();
			c.Capture = false;
			// The input mode message goes to the first child window of the captured window.
			int childHWnd = GetWindow(hWnd, GW_CHILD);
			// EM_SETINPUTMODE takes the mode in lParam, and the EIMMF flags can be OR-ed into it.
			SendMessage(childHWnd, EM_SETINPUTMODE, 0, mode);
		}
	}
}
