/*
 * An introductory dialog with two pages. It copies the main form's logo and shows a heading and
 * body text chosen by page index. Continue or Enter closes it with OK, and Cancel closes it with
 * Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Bankarama
{
	public class FirstExperienceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem itemDone;
		private System.Windows.Forms.MenuItem itemCancel;
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.Label welcomeLabel;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// WELCOME_TEXT and PAGE_TEXT are parallel arrays: index 0 is the welcome page and index 1
		/// explains how to enter transactions.
		/// </summary>
		private static string[] WELCOME_TEXT = new string[] { "Welcome to Bankarama!", "Entering Transactions" };
		private static string[] PAGE_TEXT = new string[] { "Getting started is easy.\r\n\r\nOn the next screen, enter a name and balance for a bank account you would like to track.", "Use the keypad to enter a transaction.\r\n\r\nPress right or left to choose Withdraw or Deposit."};
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// These are the page indexes passed to the constructor. DONATE_MESSAGE selects index 1,
		/// the "Entering Transactions" page.
		/// </summary>
		public static int WELCOME_MESSAGE = 0;
		public static int DONATE_MESSAGE = 1;
	
		public FirstExperienceForm(Form1 form1, int pageIndex)
		{
			InitializeComponent();

			//
			// Add logo image to form
			//
			pbLogo = new PictureBox();
			// This reuses the main form's logo image, location and size, so the logo appears in
			// the same place.
			PictureBox pb = form1.PbLogo;
			pbLogo.Image = pb.Image;
			pbLogo.Location = pb.Location;
			pbLogo.Size = pb.Size;
			Controls.Add(pbLogo);
			
			// Display the requested page
			DisplayPage(pageIndex);
		}
		
		/// <summary>
		/// Any index other than 0 or 1 throws when the arrays are read.
		/// </summary>
		private void DisplayPage(int idx)
		{
			welcomeLabel.Text = WELCOME_TEXT[idx];
			label1.Text = PAGE_TEXT[idx];
		}
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			#region BB-specific code
			mainMenu1 = new MainMenu();
			itemDone = new MenuItem();
			itemCancel = new MenuItem();
			mainMenu1.MenuItems.Add(itemDone);
			mainMenu1.MenuItems.Add(itemCancel);
			itemDone.Text = "Continue";
			itemDone.Click += new EventHandler(itemDone_Click);
			itemCancel.Text = "Cancel";
			itemCancel.Click += new EventHandler(itemCancel_Click);
			#endregion
			this.welcomeLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.welcomeLabel.ForeColor = Style.FORE_COLOR;
			this.welcomeLabel.Font = new System.Drawing.Font("Nina", 9f, System.Drawing.FontStyle.Bold);
			this.welcomeLabel.Location = new System.Drawing.Point(7, 42);
			this.welcomeLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH-14, 16+Form1.QHEIGHT);
			this.welcomeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.ForeColor = Style.FORE_COLOR;
			this.label1.Font = new System.Drawing.Font("Nina", 9f, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(7, 68);
			this.label1.Size = new System.Drawing.Size(Form1.FORM_WIDTH-14, Form1.FORM_HEIGHT-68);
			this.BackColor = Style.BACK_COLOR;
			this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
			this.Controls.Add(this.welcomeLabel);
			this.Controls.Add(this.label1);
			this.Menu = mainMenu1;
			this.Text = "Bankarama";
			this.KeyDown += new KeyEventHandler(FirstExperienceForm_KeyDown);
		}

		/// <summary>
		/// Enter does the same as the Continue menu item and ends the dialog with OK.
		/// </summary>
		private void FirstExperienceForm_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					this.itemDone_Click(null, null);
					e.Handled = true;
					break;
				default:
					break;
			}
		}

		#endregion
	
		#region BB-specific handlers
		
		private void itemDone_Click(object sender, EventArgs e)
		{
			EndDialog(DialogResult.OK);
		}
		
		private void itemCancel_Click(object sender, EventArgs e)
		{
			EndDialog(DialogResult.Cancel);
		}
		
		/// <summary>
		/// DialogResult is set before Close so that a modal caller receives the result.
		/// </summary>
		private void EndDialog(System.Windows.Forms.DialogResult result)
		{
			this.DialogResult = result;
			this.Close();
		}
		#endregion
	
    }
}
