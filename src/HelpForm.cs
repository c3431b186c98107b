/*
 * Shows a paged help dialog: one PageText page at a time in a body label, under a heading label
 * and a copy of the main form's logo. pageIndex is the shared state. The More item and the Enter,
 * Right or Down keys advance it through itemMore_Click, wrapping from the last page to the first.
 * Escape or Backspace step back through goBack and close the dialog from the first page. Done,
 * Left and Up close it at once with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bankarama {
	/// <summary>
	/// Summary description for HelpForm.
	/// </summary>
	public class HelpForm : System.Windows.Forms.Form {
		#region -=GUI Outlets=-
		private System.Windows.Forms.MenuItem itemDone;
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.Label qiLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem itemMore;

		private System.Windows.Forms.MainMenu mainMenu1;
		#endregion

		#region -=Embedded Members=-
		private static string QI_TEXT = "Quick Instructions";
		private static string ABOUT_TEXT = "About Bankarama";
		/// <summary>
		/// Six pages; the last one is the about page, which is why the title test compares
		/// pageIndex with PageText.Length - 1.
		/// </summary>
		protected static string[] PageText =  {		"Enter an amount using the phone keypad." 		+ "\r\n\r\n" + "Use the right and left arrow keys to toggle between Withdraw and Deposit.",
													"Press the left menu button to note the transaction quickly." + "\r\n\r\n" + "Press the enter button to add a description to the transaction.",
													"Use the up and down arrow keys to view and edit previous transactions." + "\r\n\r\n" + "Press [*], [#], or [space] to mark a transaction cleared.",
													"To delete a transaction, first highlight it, then select Delete Transaction from the Menu." + "\r\n\r\n" + "The deleted debit or credit will be reversed.",
													"Use the Manage Accounts screen to export account data to the phone's My Documents folder." + "\r\n\r\n" + "Accounts can be saved as Microsoft Excel compatible .csv files.",
													"Bankarama 2.0.2 © 2006 Taldazo" + "\r\n\r\n" + "More information is available at www.pocket-ledger.example."
												};
		#endregion

		#region -=Class Members=-
		private int pageIndex = 0;
		#endregion

		/// <summary>
		/// form1 must not be null, since its PbLogo is read. The logo is a new PictureBox that
		/// copies the image, location and size, so form1's own control stays on its form.
		/// </summary>
		public HelpForm( Form1 form1 ) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// Populate logo
			this.pbLogo = new System.Windows.Forms.PictureBox();
			System.Windows.Forms.PictureBox oldIcon = form1.PbLogo;
			this.pbLogo.Image = oldIcon.Image;
			this.pbLogo.Location = oldIcon.Location;
			this.pbLogo.Size = oldIcon.Size;
			Controls.Add( this.pbLogo );
			
			DisplayPage();
		}
		#region -=Helper Methods=-
		private void DisplayPage() {
			this.label1.Text = PageText[ pageIndex ];
		}
		#endregion
		
		
		#region -=Embedded Generated Code=-
		protected override void Dispose(bool disposing) {
			base.Dispose( disposing );
		}

		/// <summary>
		/// Widths derive from Form1.FORM_WIDTH. The heading starts at x 54 with width FORM_WIDTH -
		/// 61, so it ends 7 pixels from the right edge. The body label at x 7 with width FORM_WIDTH
		/// - 14 keeps 7-pixel margins on both sides.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.itemDone = new System.Windows.Forms.MenuItem();
			this.itemMore = new System.Windows.Forms.MenuItem();
			this.qiLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();

			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.itemDone);
			this.mainMenu1.MenuItems.Add(this.itemMore);
			// 
			// itemDone
			// 
			this.itemDone.Text = "Done";
			this.itemDone.Click += new System.EventHandler(this.itemDone_Click);
			// 
			// itemMore
			// 
			this.itemMore.Text = "More >>";
			this.itemMore.Click += new System.EventHandler(this.itemMore_Click);
			// 
			// qiLabel
			// 
			this.qiLabel.ForeColor = Style.FORE_COLOR;
			this.qiLabel.Font = new Font( "Nina", 9F, FontStyle.Bold );  
			this.qiLabel.Location = new System.Drawing.Point(54, 42);
			this.qiLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 61, 16 + Form1.QHEIGHT);
			this.qiLabel.Text = "Quick Instructions";
			this.qiLabel.TextAlign = ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.ForeColor = Style.FORE_COLOR;
			this.label1.Font = new Font( "Nina", 9F, FontStyle.Regular );  
			this.label1.Location = new System.Drawing.Point(7, 68);
			this.label1.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 14, Form1.FORM_HEIGHT - 68);
			// 
			// HelpForm
			// 
			this.BackColor = Style.BACK_COLOR;
			this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.qiLabel);
			this.Menu = this.mainMenu1;
			this.Text = "Bankarama";

			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HelpForm_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HelpForm_KeyDown);
		}
		#endregion
		
		#region  -=Control event-driven=-
		private void HelpForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if ( e.KeyChar == '\u001b' || e.KeyChar == '\b' ) {
                this.goBack();
                e.Handled = true;
            }
		}
		private void HelpForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			switch ( e.KeyCode ) {
                case System.Windows.Forms.Keys.Enter:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                    this.itemMore_Click( null, null );
                    e.Handled = true;
                    break;
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                    this.itemDone_Click( null, null );
                    e.Handled = true;
                    break;
			}
		}
		/// <summary>
		/// DialogResult is set before Close so that a caller of ShowDialog receives it.
		/// </summary>
		private void EndDialog( DialogResult result ) {
			this.DialogResult = result;
			Close();
		}
		/// <summary>
		/// With six pages, index 4 becomes 5 and shows the about title, and index 5 wraps to 0 and
		/// restores the quick-instructions title.
		/// </summary>
		private void itemMore_Click( object sender, System.EventArgs e) {
			if ( pageIndex < PageText.Length - 1 ) {
                ++ pageIndex;
			} else {
                pageIndex = 0;
			}
            
            // update title
            this.qiLabel.Text = ( pageIndex == PageText.Length - 1 ) ? ABOUT_TEXT : QI_TEXT;
			
			// Populate page contents
			DisplayPage();
		}
		/// <summary>
		/// From page 0 there is no earlier page, so going back ends the dialog instead of wrapping.
		/// </summary>
		private void goBack() {
			if ( pageIndex > 0 ) {
				--pageIndex;
				
				// update title
				this.qiLabel.Text = ( pageIndex == PageText.Length - 1 ) ? ABOUT_TEXT : QI_TEXT;
				
				// Populate page contents
				DisplayPage();
			} else {
				EndDialog( DialogResult.Cancel );
			}
		}
		
		private void itemDone_Click(object sender, System.EventArgs e) {
			EndDialog( DialogResult.Cancel );
		}
		#endregion
	}
}
