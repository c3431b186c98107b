using System.Windows.Forms;
using System.Drawing;

namespace Bankarama
{
	/// <summary>
	/// Summary description for Style.
	/// </summary>
	public class Style
	{

		// Screen profile: the small layout (176 x 202) or the larger one (219 x 288), and taller
		// captions (QHEIGHT) for fonts that need them
		public static bool SMALL_SCREEN					= false;
		public static bool SHORT_SCREEN					= false;
		public static bool TALL_CAPTIONS				= true;

		// this allows us to have one palce to set all the colors
		public static Color POS_COLOR						= Color.ForestGreen;
		public static Color NEG_COLOR						= Color.Red;
		public static Color FORE_COLOR						= Color.Black;
		public static Color BACK_COLOR						= Color.White;
		
		// Overview header
		public static Color ACCOUNT_NAME_BG					= Color.ForestGreen;
		/// <summary>
		/// These Font objects are shared by every control that uses them, so none of those controls
		/// should dispose them.
		/// </summary>
		public static Font	ACCOUNT_NAME_FONT				= new Font( "Nina", 9F, FontStyle.Bold );    

		
		// Used by the Add New <thing> buttons
		public static Font DISABLED_FONT					= new Font( "Nina", 9F, FontStyle.Regular );
		public static Color DISABLED_COLOR					= Color.Gray;

		// Used by descriptions
		public static Color DESC_DISABLED_COLOR				= Color.Gray;
		public static Color DESC_ENABLED_COLOR				= Color.Black;

		// Used by transactions
		public static Color LIST_BG_SHADED					= Color.Gainsboro;
		public static Color LIST_BG_UNSHADED				= Color.White;
		public static Color LIST_BG_SELECTED				= Color.LightGreen;
		
		// Active transactions
		public static Color TRANSACTION_POS_COLOR			= Color.Black;
		public static Color TRANSACTION_NEG_COLOR			= Color.Black;
		
		// Cleared transactions
		public static Color TRANSACTION_CLEARED_POS_COLOR	= Color.Black;
		public static Color TRANSACTION_CLEARED_NEG_COLOR	= Color.Black;
		
		// Transaction fonts
		public static Font TRANSACTION_FONT					= new Font( "Nina", 9F, FontStyle.Regular );

		// Add/opening balance prompts
		public static Font PROMPT_FONT						= new Font( "Nina", 9F, FontStyle.Regular );  
		public static Color PROMPT_FORECOLOR				= Color.DarkGray;
		public static Color PROMPT_BACKCOLOR				= Color.White;   
        
		public static Font MANAGE_ACCOUNTS_LIST_FONT		= new Font( "Nina", 9F, FontStyle.Bold );   
	}
}
