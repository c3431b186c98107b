/*
 * A dialog for editing one Transaction's description, amount and date. The constructor copies the
 * amount, as an absolute value, and the timestamp into working fields, fills the quick-description
 * combo for the transaction's type, and shows the current description. Key handlers change only
 * these working copies and the controls. Pressing Done writes the description, signed amount and
 * timestamp back to the transaction, records the description in QuickDescriptions and closes with
 * OK. Cancel, Escape or Back close with Cancel before anything is written.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Bankarama
{
	public class TransactionDetailForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem itemSave;
		private System.Windows.Forms.MenuItem itemCancel;
		private System.Windows.Forms.TextBox descriptionBox;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label dateLabel;
		private System.Windows.Forms.TextBox dateBox;
		private System.Windows.Forms.Label quickDescLabel;
		private MatchComboBox quickDescCombo;
		private System.Windows.Forms.Label transactionLabel;
		private System.Windows.Forms.TextBox amountBox;
		/// <summary>
		/// Stays false until the first key press in amountBox; while false, focusing the box
		/// selects all its text.
		/// </summary>
		private bool amountBoxBeenEdited = false;
		private QuickDescriptions quickDescriptions;
		
		protected InputAmount inputAmount;		// dollars and cents for purchase
		protected string customDescription = string.Empty;
		protected string currencySymbol;		
		protected bool isWithdrawal;

		private Transaction transaction;
		/// <summary>
		/// One day in 100-nanosecond DateTime ticks: 24 * 3600 * 10,000,000 = 864,000,000,000.
		/// </summary>
		private static long TICKS_IN_DAY = 864000000000;
		/// <summary>
		/// Working copy of the transaction's timestamp; the date arrows shift it, and
		/// itemSave_Click writes it back.
		/// </summary>
		long timestamp;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label actionLabel;

		public TransactionDetailForm( Transaction _t, QuickDescriptions _quickDescs, string _currencySymbol )
		{
			transaction = _t;
			quickDescriptions = _quickDescs;
			currencySymbol = _currencySymbol;
			isWithdrawal = transaction.IsWithdrawal;
			timestamp = transaction.Timestamp;

			// The sign is dropped here and restored from isWithdrawal on save, so a withdrawal of
			// -12.50 is edited as 12.50 and saved as -12.50.
			inputAmount = new InputAmount( Math.Abs( transaction.Amount ) );					// now that transaction is set, create the inputAmount

			InitializeComponent();

			BuildQuickDescCombo();

			// Index 0 is treated as the custom slot. If assigning the description as Text does not
			// leave it unchanged, it is copied into descriptionBox and kept as customDescription.
			quickDescCombo.SelectedIndex = 0;
			quickDescCombo.Text  = transaction.Description;
			if( quickDescCombo.Text != transaction.Description )			
			{
				descriptionBox.Text = transaction.Description;
				customDescription = transaction.Description;
			}

			amountBox.Text = new StringBuilder( currencySymbol ).Append( " " ).Append(inputAmount).ToString();	// set amount
			// Adjustment overrides the deposit/withdrawal label, matching the precedence in
			// BuildQuickDescCombo.
			string str = transaction.IsDeposit ? "Deposit" : "Withdrawal";
			if( transaction.IsAdjust ) str = "Adjustment";
			
			transactionLabel.Text = str;	// set transaction type
			displayDate();				// set date

		}	// TransactionDetailForm()



		protected void BuildQuickDescCombo()
		{
			ArrayList list;

			// Add quick descriptions...Withdrawal, Deposit or Adjust
			if( transaction.IsAdjust )
				list = quickDescriptions.GetDescriptions( QuickDescriptions.ADJUSTMENT );
			else if( transaction.IsDeposit )
				list = quickDescriptions.GetDescriptions( QuickDescriptions.DEPOSIT );
			else
				list = quickDescriptions.GetDescriptions( QuickDescriptions.WITHDRAWAL );

			// Items are appended in list order, so the list's first entry sits at index 0, which
			// the form uses as the custom slot.
			int count = list.Count;
			for( int i = 0; i < count; i++ ) 
				quickDescCombo.Items.Add( list[i] );

		}	// BuildQuickDescCombo()



		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.itemSave = new System.Windows.Forms.MenuItem();
			this.itemCancel = new System.Windows.Forms.MenuItem();
			this.descriptionBox = new System.Windows.Forms.TextBox();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.dateLabel = new System.Windows.Forms.Label();
			this.dateBox = new System.Windows.Forms.TextBox();
			this.quickDescLabel = new System.Windows.Forms.Label();
			this.quickDescCombo = new MatchComboBox();
			this.transactionLabel = new System.Windows.Forms.Label();
			this.amountBox = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.actionLabel = new System.Windows.Forms.Label();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.itemSave);
			this.mainMenu1.MenuItems.Add(this.itemCancel);
			// 
			// itemSave
			// 
			this.itemSave.Text = "Done";
			this.itemSave.Click += new System.EventHandler(this.itemSave_Click);
			// 
			// itemCancel
			// 
			this.itemCancel.Text = "Cancel";
			this.itemCancel.Click += new System.EventHandler(this.itemCancel_Click);
			// 
			// quickDescLabel
			// 
			this.quickDescLabel.ForeColor = Style.FORE_COLOR;
			this.quickDescLabel.Font = new Font("Nina", 10, FontStyle.Bold);
			this.quickDescLabel.Location = new System.Drawing.Point(2, 25 + 41);
			this.quickDescLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 14, 16 + Form1.QHEIGHT);
			this.quickDescLabel.Text = "Quick Description";
			// 
			// quickDescCombo
			// 
			this.quickDescCombo.ForeColor = Style.FORE_COLOR;
			this.quickDescCombo.Font = new Font("Nina", 10, FontStyle.Regular);
			this.quickDescCombo.Location = new System.Drawing.Point(2, 25 + 60);
			this.quickDescCombo.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 24, 23);
			this.quickDescCombo.SelectedIndexChanged += new System.EventHandler(this.quickDescCombo_SelectedIndexChanged);
			this.quickDescCombo.GotFocus += new System.EventHandler(this.quickDescCombo_GotFocus);
			this.quickDescCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TransactionDetailForm_KeyPress);
			// 
			// descriptionBox
			// 
			this.descriptionBox.ForeColor = Style.FORE_COLOR;
			this.descriptionBox.Font = new Font("Nina", 10, FontStyle.Regular);
			this.descriptionBox.Location = new System.Drawing.Point(2, 25 + 103);
			this.descriptionBox.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 15, 23);
			this.descriptionBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.descriptionBox_KeyDown);
			this.descriptionBox.GotFocus += new System.EventHandler(this.descriptionBox_GotFocus);
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.ForeColor = Style.FORE_COLOR;
			this.descriptionLabel.Font = new Font("Nina", 10, FontStyle.Bold);
			this.descriptionLabel.Location = new System.Drawing.Point(2, 25 + 84);
			this.descriptionLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 14, 16 + Form1.QHEIGHT);
			this.descriptionLabel.Text = "Description";
			// 
			// dateLabel
			// 
			this.dateLabel.ForeColor = Style.FORE_COLOR;
			this.dateLabel.Font = new Font("Nina", 10, FontStyle.Bold);
			this.dateLabel.Location = new System.Drawing.Point(2, 25+ 131);
			this.dateLabel.Size = new System.Drawing.Size(57, 16 + Form1.QHEIGHT);
			this.dateLabel.Text = "Date";
			// 
			// dateBox
			// 
			this.dateBox.ForeColor = Style.FORE_COLOR;
			this.dateBox.Font = new Font("Nina", 10, FontStyle.Regular);
			this.dateBox.Location = new System.Drawing.Point(46, 25 + 129);
			this.dateBox.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 59, 23);
			this.dateBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateBox_KeyDown);
			this.dateBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dateBox_KeyUp);
			this.dateBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dateBox_KeyPress);
			// 
			// transactionLabel
			// 
			this.transactionLabel.ForeColor = Style.FORE_COLOR;
			this.transactionLabel.Font = new Font("Nina", 10, FontStyle.Bold);
			this.transactionLabel.Location = new System.Drawing.Point(2, 25);
			this.transactionLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 24, 16 + Form1.QHEIGHT);
			this.transactionLabel.Text = "Withdrawal";
			// 
			// amountBox
			// 
			this.amountBox.ForeColor = Style.FORE_COLOR;
			this.amountBox.Font = new Font("Nina", 10, FontStyle.Regular);
			this.amountBox.Location = new System.Drawing.Point(2, 25 + 19);
			this.amountBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.amountBox_KeyPress);
			this.amountBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.amountBox_KeyDown);
			this.amountBox.GotFocus += new System.EventHandler(this.amountBox_GotFocus);
			this.amountBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TransactionDetailForm_KeyPress);
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.ForestGreen;
			this.panel1.Controls.Add( this.actionLabel );
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Size = new System.Drawing.Size(Form1.FORM_WIDTH, 18 + Form1.QHEIGHT);

			// parent panel's action label
			actionLabel.Font = new Font("Nina", 9, System.Drawing.FontStyle.Bold );	
			actionLabel.ForeColor = System.Drawing.Color.White;
			actionLabel.Location = new System.Drawing.Point(0, 1);
			actionLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 24, 16 + Form1.QHEIGHT);
			actionLabel.Text = "Transaction";
			// 
			// TransactionDetailForm
			// 
			this.BackColor = Style.BACK_COLOR;
			this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
			this.Controls.Add(this.quickDescCombo);
			this.Controls.Add(this.descriptionBox);
			this.Controls.Add(this.dateBox);
			this.Controls.Add(this.dateLabel);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.quickDescLabel);
			this.Controls.Add(this.transactionLabel);
			this.Controls.Add(this.amountBox);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Text = "Bankarama";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TransactionDetailForm_KeyPress);

		}	// InitializeComponent()



		
		private void amountBox_GotFocus(object sender, System.EventArgs e)
		{
			SetInputMode.Set( amountBox, SetInputMode.EIM_NUMBERS );

			if( amountBoxBeenEdited == false )
				amountBox.SelectAll();

		}	// amountBox_GotFocus()



		private void amountBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Left and Right are marked handled so they do not move the caret. Up and all other
			// keys pass through unchanged.
			switch( e.KeyCode )
			{
				case Keys.Left: break;
				case Keys.Up: return;
				case Keys.Right: break;
				default: return;
			}
			
			e.Handled = true;

		}	// amountBox_KeyDown();



		private void amountBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The first key replaces the old amount instead of appending to it.
			if( amountBoxBeenEdited == false ) 
			{
				amountBoxBeenEdited = true;
				inputAmount.Amount = 0;			// reset amount
			}

			// InputAmount interprets the key; the box is then rebuilt as the currency symbol, a
			// space and inputAmount's string form.
			inputAmount.HandleKeyPress( e );	// let inputAmount class handle the key press
			amountBox.Text = new StringBuilder( currencySymbol ).Append( " " ).Append(inputAmount).ToString();

		}	// amountBox_KeyPress()



		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}



		private void itemSave_Click(object sender, System.EventArgs e)
		{
			string description;
			// An empty custom box falls back to the combo's text.
			if( descriptionBox.Text == string.Empty ) description = quickDescCombo.Text;	
			else description = descriptionBox.Text;

			transaction.Description = description;	// update description
			// Restores the sign removed in the constructor.
			transaction.Amount = isWithdrawal ? 0 - inputAmount.Amount : inputAmount.Amount;

			// Empty descriptions are not stored as quick descriptions.
			if( description != String.Empty )
			{
				// These type codes must match the ones BuildQuickDescCombo uses.
				int type=QuickDescriptions.WITHDRAWAL;
				if( transaction.IsDeposit ) type = QuickDescriptions.DEPOSIT;
				if( transaction.IsAdjust ) type = QuickDescriptions.ADJUSTMENT;
				quickDescriptions.AddDescription( type, description );
				quickDescriptions.SaveDescriptions();
			}

			transaction.Timestamp = timestamp;

			EndDialog( DialogResult.OK );

		}	// itemSave_Click()



		private void itemCancel_Click(object sender, System.EventArgs e)
		{
			EndDialog( DialogResult.Cancel );
						
		}	// itemCancel()



		private void TransactionDetailForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Attached to the form, the combo and amountBox; it closes only if no earlier handler
			// already set Handled.
			if( (e.KeyChar == (char)Keys.Escape)  || (e.KeyChar == (char)Keys.Back) )
			{
				if( e.Handled == false )			
				{
					EndDialog( DialogResult.Cancel );
					e.Handled = true;
				}
			}

		}	// TransactionDetailForm_KeyPress()



		private void EndDialog( DialogResult result )
		{
			DialogResult = result;		// set the result
			Close();					// close the dialog
			
		}	// EndDialog()



		private void quickDescCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Returning to index 0 restores the saved custom text; choosing a quick entry clears
			// the box.
			if( quickDescCombo.SelectedIndex == 0 )
				descriptionBox.Text = this.customDescription;
			else
				descriptionBox.Text = "";
		
		}	// quickDescCombo_SelectedIndexChanged()



		private void descriptionBox_KeyDown(object sender, KeyEventArgs e)
		{
			// The text is captured before the index change, because setting index 0 runs
			// SelectedIndexChanged, which writes customDescription back into the box.
			customDescription = descriptionBox.Text;	// set custom description
			quickDescCombo.SelectedIndex = 0;			// set quick combo to be custom

		}	// descriptionBox_KeyDown()



		private void displayDate()
		{
			// Shown as abbreviated weekday, abbreviated month, two-digit day and four-digit year.
			dateBox.Text = new DateTime( timestamp ).ToString( "ddd MMM dd yyyy" );
			
		}	// displayDate()



		private void descriptionBox_GotFocus(object sender, EventArgs e)
		{	
			// The mode flags differ for an empty box. The label colours show which description
			// source is active.
			if( descriptionBox.Text == string.Empty ) 
				SetInputMode.Set( descriptionBox, SetInputMode.EIMMF_SETCLR_SHIFT | SetInputMode.EIMMF_SHIFT );
			else
				SetInputMode.Set( descriptionBox, SetInputMode.EIMMF_SETCLR_SHIFT );

			quickDescLabel.ForeColor = Style.DESC_DISABLED_COLOR;
			descriptionLabel.ForeColor = Style.DESC_ENABLED_COLOR;
		
		}	// descriptionBox_GotFocus()



		private void quickDescCombo_GotFocus(object sender, EventArgs e)
		{
			quickDescLabel.ForeColor = Style.DESC_ENABLED_COLOR;
			descriptionLabel.ForeColor = Style.DESC_DISABLED_COLOR;

		}	// quickDescCombo_GotFocus()



		private void dateBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Right moves the date one day later and puts the caret at the end. Left moves it one
			// day earlier and puts the caret at the start. Handled stops the text box from acting
			// on the arrow itself.
			if( e.KeyCode == Keys.Right )
			{
				timestamp += TICKS_IN_DAY;
				displayDate();
				e.Handled = true;
				dateBox.Select( dateBox.Text.Length, 0 );
			}
			else if( e.KeyCode == Keys.Left )
			{
				timestamp -=  TICKS_IN_DAY;
				displayDate();
				e.Handled = true;
				dateBox.Select( 0, 0 );			
			}				
	
		}	// dateBox_KeyDown()



		private void dateBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// All typed characters are swallowed, so the date changes only through the arrow keys.
			e.Handled = true;

		}



		private void dateBox_KeyUp(object sender, KeyEventArgs e)
		{
			e.Handled = true;

		}
	


	}	// class TransactionDetailForm 



}	// namespace Bankarama
