/*
 * A keypad-driven account register: it lays out a history list sized to the screen, reads typed
 * amounts through an off-screen text box, and records withdrawals, deposits and balance
 * adjustments against the loaded account. Key events from that text box are forwarded to the
 * form's own handlers. Those handlers move a selection through the history, toggle between
 * withdraw and deposit, or open detail dialogs. The list view is driven by transactionOffset, the
 * first visible transaction, and selectedIndex, the selected row. Most paths that change
 * transactions end by redrawing the balance and list and saving the account. While a row is
 * selected, the secondary menu item is relabelled Delete Transaction, tracked by showingDelete.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace Bankarama
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.Label balanceLabel;
		private System.Windows.Forms.Label inputAmtLabel;
		private System.Windows.Forms.MainMenu mainMenu1;

		public static int FORM_WIDTH = Style.SMALL_SCREEN ? 176 : 219;
		public static int FORM_HEIGHT = Style.SHORT_SCREEN ? 202 : 288;
		public static int QHEIGHT = Style.TALL_CAPTIONS ? 5 : 0;
		public static bool TRIAL_VERSION = true;
		/// <summary>
		/// ExecuteTransaction refuses new transactions while TRIAL_VERSION is set and the count
		/// exceeds this value, so an account holding 100 can still take one more but one holding
		/// 101 cannot.
		/// </summary>
		public static int TRIAL_LIMIT = 100;

		/// <summary>
		/// With neither small nor short screen, LayoutTransactionHistory fits (288 - 135) / 21 = 7
		/// rows; with both, (202 - 115) / 17 = 5 rows.
		/// </summary>
		static Point TRANSACTIONS_LOCATION = Style.SMALL_SCREEN ? new Point(0, 115) : new Point(4, 135);
		static Size TRANSACTION_PANEL_SIZE = Style.SMALL_SCREEN ? new Size(176, 17) : new Size(215, 21);
		static Point TIMESTAMP_LABEL_LOCATION = Style.SMALL_SCREEN ? new Point(4, 2) : new Point(4, 3);
		static Size TIMESTAMP_LABEL_SIZE = Style.SMALL_SCREEN ? new Size(42, 13) : new Size(46, 17);

		/// <summary>
		/// The prompt sits this many pixels above transactionLabel, e.g. 66 - 23 = 43 on the larger
		/// layout.
		/// </summary>
		static int PROMPT_LABEL_Y_OFFSET = Style.SMALL_SCREEN ? 26 : 23;

		public static string APP_NAME = "Bankarama";
		static string PREF_FILENAME = "Bankarama.pref";
		static string QD_FILENAME = "QuickDescriptions.xml";

		static int TRANSACTION_MARGIN = 4;
		static int LABEL_PADDING = 6;

		static string WITHDRAW_TEXT = "Withdraw";
		static string DEPOSIT_TEXT = "Deposit";
		static string PROMPT_TEXT = "Press a key on the keypad to start a transaction.";

		Preferences preferences;
		Account account;
		string dataDir;
		InputAmount inputAmount;
		System.Windows.Forms.MenuItem itemMenu;
		System.Windows.Forms.MenuItem itemPrimaryTransact;
		System.Windows.Forms.MenuItem itemSecondaryTransact;
		System.Windows.Forms.MenuItem itemAdjustment;
		System.Windows.Forms.MenuItem itemAccounts;
		System.Windows.Forms.MenuItem itemManageAccounts;
		System.Windows.Forms.MenuItem itemNewAccount;
		System.Windows.Forms.MenuItem itemExit;
		System.Windows.Forms.Label transactionLabel;
		System.Windows.Forms.Label promptLabel;
		System.Windows.Forms.Panel accountNamePanel;
		System.Windows.Forms.Label accountNameLabel;
		/// <summary>
		/// Placed at y = -100 so it never shows; it keeps focus to receive numeric keypad input,
		/// and its key events are passed on to the form's handlers.
		/// </summary>
		System.Windows.Forms.TextBox phantomTextBox;
		System.Windows.Forms.Panel[] transactionPanels;
		System.Windows.Forms.Label[] timestampLabels;
		System.Windows.Forms.Label[] descriptionLabels;
		System.Windows.Forms.Label[] amountLabels;
		int numDispTransactions = 4;
		/// <summary>
		/// Index of the first transaction shown in the top row; the selected transaction's account
		/// index is transactionOffset + selectedIndex.
		/// </summary>
		int transactionOffset = 0;
		/// <summary>
		/// Row within the visible list, or -1 when no row is selected.
		/// </summary>
		int selectedIndex = -1;
		QuickDescriptions quickDescriptions = null;
		/// <summary>
		/// True makes new transactions negative; reset to true after each transaction.
		/// </summary>
		bool withdraw = true;
		/// <summary>
		/// Set while the secondary menu item reads "Delete Transaction", so its click deletes
		/// instead of toggling.
		/// </summary>
		bool showingDelete = false;
		System.Windows.Forms.MenuItem itemHelp;

		public Form1()
		{
			InitializeComponent();
			
			// Enable number key input
			SetInputMode.Set(phantomTextBox, SetInputMode.EIM_NUMBERS);
			phantomTextBox.Focus();

			// Set up controls
			promptLabel.Font = Style.PROMPT_FONT;
			promptLabel.ForeColor = Style.PROMPT_FORECOLOR;
			promptLabel.BackColor = Style.PROMPT_BACKCOLOR;
			promptLabel.Location = new Point(transactionLabel.Location.X, transactionLabel.Location.Y 
				- PROMPT_LABEL_Y_OFFSET);
			promptLabel.Size = new Size(FORM_WIDTH - 12, 16 + QHEIGHT);
			promptLabel.TextAlign = ContentAlignment.TopRight;
			promptLabel.Text = PROMPT_TEXT;
			promptLabel.Visible = true;
			Controls.Add(promptLabel);

			// Load preferences
			dataDir = AppDataDir.getAppDataDir(APP_NAME, true);
			preferences = new Preferences(PREF_FILENAME, dataDir);
			balanceLabel.Text = string.Empty;
			// Must run before any DisplayTransactions call, since it creates the row arrays that
			// call indexes into.
			LayoutTransactionHistory();
			RefreshToggleText();
			inputAmount = new InputAmount(0);
			DisplayInputAmount();
			// Needs dataDir set above; Form1_Load treats an empty accounts menu as a first run.
			BuildAccountsMenu();	// Build menu of accounts
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// First time user experience
			if (itemAccounts.MenuItems.Count == 0)
			{
				// First run: welcome dialog, account creation, then donate dialog; cancelling any
				// step exits.
				if (new FirstExperienceForm(this, FirstExperienceForm.WELCOME_MESSAGE).ShowDialog()
					== DialogResult.Cancel)
				{
					Application.Exit();
					return;
				}
				if (!NewAccount())				// Load account
				{
					Application.Exit();
					return;
				}
				if (new FirstExperienceForm(this, FirstExperienceForm.DONATE_MESSAGE).ShowDialog()
					== DialogResult.Cancel)
				{
					Application.Exit();
					return;
				}
			}
			else if (preferences.StartupAccount == null || preferences.StartupAccount.Equals(string.Empty))
			{
				// Default to first account
				accountItem_Click(itemAccounts.MenuItems[0], null);
			}
			else
			{
				// Load user's preferred account
				LoadAccount(preferences.StartupAccount);
			}
			// Exits if no branch left an account loaded.
			if (account == null) Application.Exit();
		}

		private void BuildAccountsMenu()
		{
			// Build menu of accounts
			itemAccounts.MenuItems.Clear();
			string[] files = Directory.GetFiles(dataDir, "*" + Account.EXTENSION);
			foreach (string s in files)
			{
				string fileName = new FileInfo(s).Name;
				// Keeps the name before the first occurrence of the extension; this text is later
				// passed to LoadAccount as the account name.
				fileName = fileName.Substring(0, fileName.IndexOf(Account.EXTENSION));
				System.Windows.Forms.MenuItem item = new System.Windows.Forms.MenuItem();
				item.Text = fileName;
				item.Click += new EventHandler(accountItem_Click);
				itemAccounts.MenuItems.Add(item);
			}
			itemAccounts.Enabled = itemAccounts.MenuItems.Count > 0;
		}

		private void accountItem_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem)sender;
			LoadAccount(item.Text);
		}

		private void LayoutTransactionHistory()
		{
			// Number of history rows that fit between the list top and the form bottom, using
			// integer division so a partial row is dropped.
			numDispTransactions = (FORM_HEIGHT - TRANSACTIONS_LOCATION.Y) / TRANSACTION_PANEL_SIZE.Height;
			transactionPanels = new System.Windows.Forms.Panel[numDispTransactions];
			timestampLabels = new System.Windows.Forms.Label[numDispTransactions];
			descriptionLabels = new System.Windows.Forms.Label[numDispTransactions];
			amountLabels = new System.Windows.Forms.Label[numDispTransactions];
			for (int i = 0; i < numDispTransactions; i++)
			{
				Panel panel = new Panel();
				panel.Location = new Point(TRANSACTIONS_LOCATION.X, TRANSACTIONS_LOCATION.Y 
					+ TRANSACTION_PANEL_SIZE.Height * i);
				panel.Size = TRANSACTION_PANEL_SIZE;
				panel.Paint += new PaintEventHandler(TransactionPanel_Paint);
				transactionPanels[i] = panel;
				// All three labels start with the same location and size; TransactionPanel_Paint
				// repositions them by their index in panel.Controls, so this add order must stay
				// timestamp, description, amount.
				timestampLabels[i] = CreateLabel(ContentAlignment.TopLeft);
				descriptionLabels[i] = CreateLabel(ContentAlignment.TopLeft);
				amountLabels[i] = CreateLabel(ContentAlignment.TopRight);
				panel.Controls.Add(timestampLabels[i]);
				panel.Controls.Add(descriptionLabels[i]);
				panel.Controls.Add(amountLabels[i]);
				Controls.Add(panel);
			}
		}

		private Label CreateLabel(ContentAlignment align)
		{
			Label label = new Label();
			label.Font = Style.TRANSACTION_FONT;
			label.Location = TIMESTAMP_LABEL_LOCATION;
			label.Size = TIMESTAMP_LABEL_SIZE;
			label.TextAlign = align;
			return label;
		}

		private void LoadAccount(string accountName)
		{
			// Loads selected account into view

			// Attempt to load from default location
			try
			{
				account = Account.LoadExternal(accountName, dataDir);
			}
			catch(FileNotFoundException)
			{
				// A missing file yields a fresh account with the requested name instead of an
				// error.
				account = new Account(accountName, dataDir);
			}
			LoadAccountComplete();
		}

		private void LoadAccountComplete()
		{
			// With no account, offers the new-account dialog; if that is cancelled too, the
			// application exits.
			if (account == null) itemNewAccount_Click(null, null);
			if (account == null)
				Application.Exit();
			else
			{
				accountNameLabel.Text = account.Name;
				preferences.StartupAccount = account.Name;
				// Selection and scroll are reset so they cannot point past the end of the newly
				// loaded account's list.
				selectedIndex = -1;
				transactionOffset = 0;
				DisplayBalance();
				DisplayTransactions();
				// Save preferences
				try
				{
					preferences.Save();
				}
				catch(Exception)
				{
					ExceptionHandlers.HandleSavePreferencesException();
				}
			}

		}

		public PictureBox PbLogo
		{
			get
			{
				return pbLogo;
			}
		}
		
		#region Generated Code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.itemPrimaryTransact = new System.Windows.Forms.MenuItem();
			this.itemMenu = new System.Windows.Forms.MenuItem();
			this.itemSecondaryTransact = new System.Windows.Forms.MenuItem();
			this.itemAdjustment = new System.Windows.Forms.MenuItem();
			this.itemAccounts = new System.Windows.Forms.MenuItem();
			this.itemManageAccounts = new System.Windows.Forms.MenuItem();
			this.itemNewAccount = new System.Windows.Forms.MenuItem();
			this.itemHelp = new System.Windows.Forms.MenuItem();
			this.itemExit = new System.Windows.Forms.MenuItem();
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.balanceLabel = new System.Windows.Forms.Label();
			this.inputAmtLabel = new System.Windows.Forms.Label();
			this.transactionLabel = new System.Windows.Forms.Label();
			this.promptLabel = new System.Windows.Forms.Label();
			this.accountNamePanel = new System.Windows.Forms.Panel();
			this.accountNameLabel = new System.Windows.Forms.Label();
			this.phantomTextBox = new System.Windows.Forms.TextBox();
			//
			// Form1
			//
			this.BackColor = Style.BACK_COLOR;				// Set background
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.Add(this.itemPrimaryTransact);
			this.mainMenu1.MenuItems.Add(this.itemMenu);

			// Primary transaction menu
			this.itemPrimaryTransact.Enabled = false;
			this.itemPrimaryTransact.Text = "Withdraw";
			this.itemPrimaryTransact.Click += new System.EventHandler(this.itemPrimaryTransact_Click);

			// Menu
			this.itemMenu.Text = "Menu";
			this.itemMenu.MenuItems.Add(this.itemSecondaryTransact);
			this.itemMenu.MenuItems.Add(this.itemAdjustment);
			this.itemMenu.MenuItems.Add(this.itemAccounts);
			this.itemMenu.MenuItems.Add(this.itemManageAccounts);
			this.itemMenu.MenuItems.Add(this.itemNewAccount);
			this.itemMenu.MenuItems.Add(this.itemHelp);
			this.itemMenu.MenuItems.Add(this.itemExit);

			// Secondary transaction menu
			this.itemSecondaryTransact.Text = "Deposit";
			this.itemSecondaryTransact.Click += new System.EventHandler(this.itemSecondaryTransact_Click);

			// Adjust balance menu
			this.itemAdjustment.Text = "Adjust Balance";
			this.itemAdjustment.Click += new EventHandler(itemAdjustment_Click);
			
			// Accounts menu
			this.itemAccounts.Enabled = false;
			this.itemAccounts.Text = "Accounts";

			// Manage accounts menu
			this.itemManageAccounts.Text = "Manage Accounts";
			this.itemManageAccounts.Click += new System.EventHandler(this.itemManageAccounts_Click);

			// New account menu
			this.itemNewAccount.Text = "New Account";
			this.itemNewAccount.Click += new System.EventHandler(this.itemNewAccount_Click);

			// Help menu
			this.itemHelp.Text = "Help";
			this.itemHelp.Click += new System.EventHandler(itemHelp_Click);

			// Exit menu
			this.itemExit.Text = "Exit";
			this.itemExit.Click += new System.EventHandler(this.itemExit_Click);

			// Logo
			this.pbLogo.Image = ((System.Drawing.Image)(resources.GetObject("pbLogo.Image")));
			this.pbLogo.Location = new System.Drawing.Point(5, 1);
			this.pbLogo.Size = new System.Drawing.Size(169, 37);
			//
			// balanceLabel
			//
			this.balanceLabel.ForeColor = Color.ForestGreen;
			this.balanceLabel.Location = new System.Drawing.Point(21, 41);
			this.balanceLabel.Size = new System.Drawing.Size(FORM_WIDTH - 29, 20 + QHEIGHT);
			this.balanceLabel.Text = "";
			this.balanceLabel.TextAlign = ContentAlignment.TopRight;
			//
			// inputAmtLabel
			//
			this.inputAmtLabel.ForeColor = Style.FORE_COLOR;
			this.inputAmtLabel.Location = new System.Drawing.Point(74, 62);
			this.inputAmtLabel.Size = new System.Drawing.Size(FORM_WIDTH - 83, 19 + QHEIGHT);
			this.inputAmtLabel.Text = "  .00";
			this.inputAmtLabel.TextAlign = ContentAlignment.TopRight;
			this.inputAmtLabel.Visible = false;
			//
			// transactionLabel
			//
			this.transactionLabel.ForeColor = Style.FORE_COLOR;
			this.transactionLabel.Font = new System.Drawing.Font("Nina", 8F, System.Drawing.FontStyle.Regular);
			this.transactionLabel.Location = new System.Drawing.Point(5, 66);
			this.transactionLabel.Size = new System.Drawing.Size(68, 14 + QHEIGHT);
			this.transactionLabel.Text = "WITHDRAW";
			this.transactionLabel.Visible = false;
			//
			// promptLabel
			//
			this.promptLabel.BackColor = System.Drawing.SystemColors.Control;
			this.promptLabel.Location = new System.Drawing.Point(0, 0);
			this.promptLabel.Size = new System.Drawing.Size(FORM_WIDTH - 24, 22 + QHEIGHT);
			//
			// accountNamePanel
			//
			this.accountNamePanel.BackColor = Color.ForestGreen;
			this.accountNamePanel.Controls.Add(this.accountNameLabel);
			this.accountNamePanel.Location = new System.Drawing.Point(0, 94);
			this.accountNamePanel.Size = new System.Drawing.Size(FORM_WIDTH, 18 + QHEIGHT);
			//
			// accountNameLabel
			//
			this.accountNameLabel.BackColor = Color.ForestGreen;
			this.accountNameLabel.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.accountNameLabel.ForeColor = Color.White;
			this.accountNameLabel.Location = new System.Drawing.Point(3, 1);
			this.accountNameLabel.Size = new System.Drawing.Size(FORM_WIDTH - 6, 16 + QHEIGHT);
			this.accountNameLabel.Text = "Account Name";
			//
			// phantomTextBox
			//
			this.phantomTextBox.Location = new System.Drawing.Point(0, -100);
			this.phantomTextBox.Size = new System.Drawing.Size(FORM_WIDTH, 16 + QHEIGHT);
			this.phantomTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.phantomTextBox_KeyPress);
			this.phantomTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.phantomTextBox_KeyDown);
			//
			// Form1
			//
			this.ClientSize = new System.Drawing.Size(FORM_WIDTH, FORM_HEIGHT);
			this.Controls.Add(this.transactionLabel);
			this.Controls.Add(this.inputAmtLabel);
			this.Controls.Add(this.pbLogo);
			this.Controls.Add(this.balanceLabel);
			this.Controls.Add(this.accountNamePanel);
			this.Controls.Add(this.phantomTextBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "Bankarama";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		

		static void Main() 
		{   
			Application.Run(new Form1());
		}

		// Event notifications
		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
					toggleWD();					// Toggle between withdraw/deposit
					e.Handled = true;
					break;

				case Keys.Enter:
					// With a row selected Enter opens its details; otherwise a non-zero amount is
					// recorded with forcePrompt true, so the detail dialog always appears.
					// Withdraw mode negates it, e.g. 12.50 becomes -12.50.
					if (selectedIndex > -1)
						ShowTransactionDetail();
					else if (inputAmount.Amount > 0)
					{
						// Execute transaction
						decimal amt = (withdraw) ? 0 - inputAmount.Amount : inputAmount.Amount;
						Transaction t = new Transaction(amt, false);
						ExecuteTransaction(t, true);
					}
					e.Handled = true;
					break;

				case Keys.Up:
					// Moves the selection up within the visible rows, then scrolls the list back
					// toward offset 0; at the very top the selection is cleared.
					if (selectedIndex > 0)
						--selectedIndex;
					else if (transactionOffset > 0)
						--transactionOffset;
					else
						selectedIndex = -1;
					DisplayTransactions();
					e.Handled = true;
					break;

				case Keys.Down:
					// Selection never passes the last transaction. With 7 rows and 10
					// transactions, the selection stops at row 6, then the offset grows to 3 so
					// account index 9 is the last reachable.
					if (selectedIndex < numDispTransactions - 1)
					{
						if (selectedIndex + transactionOffset < account.TransactionCount - 1)
							++selectedIndex;
					}
					else if (selectedIndex + transactionOffset < account.TransactionCount - 1)
						++transactionOffset;
					DisplayTransactions();
					e.Handled = true;
					break;
			}
		}

		private void initQuickDescs()
		{
			// Quick descriptions are loaded once, on first use, and shared by the detail dialogs.
			if (quickDescriptions == null)
				quickDescriptions = new QuickDescriptions(QD_FILENAME, dataDir);
		}

		private void ShowTransactionDetail()
		{
			initQuickDescs();
			int index = transactionOffset + selectedIndex;
			Transaction t = account.GetTransaction(index);
			TransactionDetailForm detailForm = new TransactionDetailForm(t, quickDescriptions, account.CurrencySymbol);
			// On OK the same transaction object is written back at its index, saved and redrawn; a
			// failed save goes to the shared save-error handler.
			if (detailForm.ShowDialog() == DialogResult.OK)
			{
				account.UpdateTransaction(t, index);
				// Save account
				try
				{
					account.SaveExternal();
				}
				catch(Exception)
				{
					ExceptionHandlers.HandleSaveAccountException();
				}
				DisplayBalance();
				DisplayTransactions();
			}
			Focus();
		}

		private void toggleWD()
		{
			withdraw = !withdraw;
			RefreshToggleText();
		}

		private void RefreshToggleText()
		{
			itemPrimaryTransact.Text = (withdraw) ? WITHDRAW_TEXT : DEPOSIT_TEXT;
			// The secondary label is left alone while a row is selected so "Delete Transaction" is
			// not overwritten.
			if (selectedIndex < 0)
				itemSecondaryTransact.Text = (withdraw) ? DEPOSIT_TEXT : WITHDRAW_TEXT;
			transactionLabel.Text = itemPrimaryTransact.Text.ToUpper();
		}

		private void phantomTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Form1_KeyDown(sender, e);
		}

		private void phantomTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Form1_KeyPress(sender, e);

			// Clear input buffer so no characters accumulate 
			// from ASCII arrow char representations
			phantomTextBox.Text = string.Empty;
		}

		private void Form1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// True when the key was taken as amount input; typing clears any selection so a later
			// Enter records the amount rather than opening details.
			if (inputAmount.HandleKeyPress(e))
			{
				// Numpad event
				DisplayInputAmount();
				if (selectedIndex > -1)
				{
					selectedIndex = -1;
					DisplayTransactions();
				}
			}
			else
			{
				switch (e.KeyChar)
				{
					// Space, # or * flip the cleared flag on the transaction at offset +
					// selection, then save and redraw; a negative index does nothing.
					case ' ':
					case '#':
					case '*':
						// toggle cleared
						int index = transactionOffset + selectedIndex;
						if (index >= 0)
						{
							Transaction t = account.GetTransaction(index);
							t.Cleared = !t.Cleared;
							account.UpdateTransaction(t, index);
							try
							{
								account.SaveExternal();
							}
							catch(Exception)
							{
								ExceptionHandlers.HandleSaveAccountException();
							}
							DisplayTransactions();
							e.Handled = true;
						}
						break;
				}
			}
		}

		private void DisplayInputAmount()
		{
			// Both transaction menu items stay disabled while the amount is zero, so no empty
			// transaction can be submitted from the menu.
			if (inputAmount.Amount == 0)
			{
				// Input is 0
				itemPrimaryTransact.Enabled = false;
				itemSecondaryTransact.Enabled = false;
				promptLabel.Show();
				inputAmtLabel.Hide();
				transactionLabel.Hide();
			}
			else
			{
				// Input > 0
				itemPrimaryTransact.Enabled = true;
				itemSecondaryTransact.Enabled = true;
				inputAmtLabel.Text = inputAmount.ToString();
				promptLabel.Hide();
				inputAmtLabel.Show();
				transactionLabel.Show();
			}

			// Delete must stay available whatever the typed amount.
			if (showingDelete) itemSecondaryTransact.Enabled = true;
		}

		private void itemPrimaryTransact_Click(object sender, System.EventArgs e)
		{
			// Execute Withdraw/deposit transaction

			// Create transaction
			decimal amt = (withdraw) ? 0 - inputAmount.Amount : inputAmount.Amount;
			Transaction t = new Transaction(amt, false);

			ExecuteTransaction(t, false);
		}

		private void itemSecondaryTransact_Click(object sender, System.EventArgs e)
		{
			// Execute deposit/withdraw transaction
			if (showingDelete)	// Delete transaction
			{
				int index = transactionOffset + selectedIndex;
				// Cancel is the default button, so a stray confirm key does not delete.
				DialogResult result = MessageBox.Show("Delete this transaction?", "Delete Transaction",
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (result.Equals(DialogResult.OK))
				{
					account.DeleteTransaction(index);
					TransactionComplete();
				}
			}
			else
				toggleWD();
		}

		private void itemAdjustment_Click(object sender, EventArgs e)
		{
			AdjustmentInputForm f = new AdjustmentInputForm(account.Balance, account.CurrencySymbol);
			if (f.ShowDialog() == DialogResult.OK)
			{
				// Records the difference from the current balance, e.g. balance 100 and entered 80
				// give a -20 transaction, passing true where deposits and withdrawals pass false.
				Transaction t = new Transaction(f.Amount - account.Balance, true);
				ExecuteTransaction(t, false);
			}
		}

		private void ExecuteTransaction(Transaction t, bool forcePrompt)
		{
			// Over the trial limit a purchase dialog is shown and nothing is recorded.
			if (TRIAL_VERSION && account.TransactionCount > TRIAL_LIMIT)
			{
				new BuyNowForm(this, 0).ShowDialog();
				return;
			}

			// Check if prompt is needed
			if (account.PromptEveryTransaction || forcePrompt)
			{
				initQuickDescs();
				TransactionDetailForm detailForm = new TransactionDetailForm(t, quickDescriptions, account.CurrencySymbol);
				// Cancelling the detail dialog leaves the account and input untouched.
				if (detailForm.ShowDialog() == DialogResult.Cancel)
					return;
			}

			// Execute transaction
			try
			{
				account.Transact(t);
			}
			catch(ArithmeticException e)
			{
				// An arithmetic failure in Transact is shown as a warning, titled by the amount's
				// sign; the wrap-up below still runs.
				MessageBox.Show(e.Message, 
					(t.Amount > 0) ? "Boy, you're rich!" : "Boy, you're poor!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
			}
			TransactionComplete();
		}

		private void TransactionComplete()
		{
			// Wrap up after adding a transaction

			// Refresh display
			transactionOffset = 0;
			selectedIndex = -1;
			withdraw = true;
			DisplayBalance();
			DisplayTransactions();

			// Clear display of input amount
			inputAmount.Reset();
			DisplayInputAmount();
			RefreshToggleText();
		
			// Save account
			try
			{
				account.SaveExternal();
			}
			catch(Exception)
			{
				ExceptionHandlers.HandleSaveAccountException();
			}
		}

		private void DisplayBalance()
		{
			// Displays account balance
			balanceLabel.Text = new StringBuilder(account.CurrencySymbol).Append(" ").Append(account.BalanceToString()).ToString();

			// Display negative balances in red
			if (account.Balance < 0)
				balanceLabel.ForeColor = Style.NEG_COLOR;
			else
				balanceLabel.ForeColor = Style.POS_COLOR;
		}

		private void DisplayTransactions()
		{
			// Displays list of transactions
			
			// Get transactions
			Transaction[] transactions = account.GetTransactions(numDispTransactions, transactionOffset);

			// Display transactions
			bool gray = Util.isEven(transactionOffset);

			// Row shading flips on each row from a start set by the offset; a selected row
			// overrides the shade. Null entries hide their row.
			for (int i=0; i < transactions.Length; i++)
			{
				DisplaySingleTransaction(transactions[i], i);
				Color bkColor = (gray) ? Style.LIST_BG_SHADED : Style.LIST_BG_UNSHADED;
				if (selectedIndex == i) bkColor = Style.LIST_BG_SELECTED;
				transactionPanels[i].BackColor = bkColor;
				transactionPanels[i].Invalidate();
				gray = !gray;
			}

			// Hide if transactions exist
			if (selectedIndex > -1)						// Current transaction selected
				promptLabel.Hide();
			else if (inputAmount.Amount == 0)
				promptLabel.Show();					// No input, display prompt

			// The Delete menu label appears exactly while a row is selected.
			if (selectedIndex < 0)
				HideDeleteTransaction();
			else
				ShowDeleteTransaction();
		}

		private void ShowDeleteTransaction()
		{
			if (!showingDelete)
			{
				itemSecondaryTransact.Text = "Delete Transaction";
				itemSecondaryTransact.Enabled = true;
				showingDelete = true;
			}
		}

		private void HideDeleteTransaction()
		{
			if (showingDelete)
			{
				// Update display
				RefreshToggleText();
				// Without a typed amount the restored Deposit/Withdraw item has nothing to submit,
				// so it is disabled again.
				if (inputAmount.Amount == 0)
					itemSecondaryTransact.Enabled = false;
				
				showingDelete = false;
			}
		}

		private void DisplaySingleTransaction(Transaction t, int displayIndex)
		{
			if (t != null)
			{
				// Display transaction
				bool pos = t.Amount >= 0;

				timestampLabels[displayIndex].Text = t.When.ToString("MMM dd");

				descriptionLabels[displayIndex].Text = t.Description;

				// "N" adds group separators, so 1234.5 shows as "+1,234.50" in an en-US culture;
				// negatives already carry their minus sign, and cleared ones end in " [C]".
				string amt = t.Amount.ToString("N");
				if (t.Cleared) amt += " [C]";
				amountLabels[displayIndex].Text = (pos) ? "+" + amt : amt;

				Color posColor = (t.Cleared) ? Style.TRANSACTION_CLEARED_POS_COLOR : Style.TRANSACTION_POS_COLOR;
				Color negColor = (t.Cleared) ? Style.TRANSACTION_CLEARED_NEG_COLOR : Style.TRANSACTION_NEG_COLOR;
				timestampLabels[displayIndex].ForeColor = (pos) ? posColor : negColor;
				descriptionLabels[displayIndex].ForeColor = (pos) ? posColor : negColor;
				amountLabels[displayIndex].ForeColor = (pos) ? posColor : negColor;

				transactionPanels[displayIndex].Show();
			}
			else
			{
				transactionPanels[displayIndex].Hide();
			}
		}

		private void TransactionPanel_Paint(object sender, PaintEventArgs e)
		{
			// Resize labels 

			Panel panel = (Panel)sender;
			
			// Labels
			Label timestampLabel = (Label)panel.Controls[0];
			Label descriptionLabel = (Label)panel.Controls[1];
			Label amountLabel = (Label)panel.Controls[2];

			// Calculate dynamic sizes
			int availableWidth = FORM_WIDTH - timestampLabel.Width - TRANSACTION_MARGIN * 4;
			int timestampWidth = TIMESTAMP_LABEL_SIZE.Width + TRANSACTION_MARGIN * 2;
			int amountWidth = (int)e.Graphics.MeasureString(amountLabel.Text,
				amountLabel.Font).Width + LABEL_PADDING;
			int descriptionWidth = availableWidth - amountWidth;

			// Adjust for longer amounts
			if (descriptionWidth < 0)
			{
				amountWidth = availableWidth;
				descriptionWidth = 0;
			}

			descriptionLabel.Left = timestampWidth;
			descriptionLabel.Width = descriptionWidth;
			amountLabel.Left = timestampWidth + descriptionWidth + TRANSACTION_MARGIN;
			amountLabel.Width = amountWidth;
		}

		private void itemManageAccounts_Click(object sender, System.EventArgs e)
		{
			// Opens manage accounts screen so user can delete accounts
			ManageAccountsForm formOpen = new ManageAccountsForm(dataDir, account);
			// On OK the dialog's current account replaces this one and the accounts menu is
			// rebuilt from the files on disk.
			if (formOpen.ShowDialog() == DialogResult.OK)
			{
				// Account change
				account = formOpen.CurrentAccount;
				BuildAccountsMenu();
				LoadAccountComplete();
			}
			formOpen.Dispose();
		}

		private void itemNewAccount_Click(object sender, System.EventArgs e)
		{
			NewAccount();
		}

		private bool NewAccount()
		{
			// Create new account
			EditAccountForm newAccount = new EditAccountForm(dataDir);
			// Returns true only when an account was created, which Form1_Load needs to continue
			// its first-run steps; the dialog is disposed on both paths.
			if (newAccount.ShowDialog() == DialogResult.OK)
			{
				account = newAccount.Account;
				newAccount.Dispose();
				BuildAccountsMenu();
				LoadAccountComplete();
				return true;
			}
			newAccount.Dispose();
			return false;
		}

		private void itemHelp_Click(object sender, System.EventArgs e)
		{
			// Opens help frame
			(new HelpForm(this)).ShowDialog();
		}

		private void itemExit_Click(object sender, System.EventArgs e)
		{
			// Exit application
			Application.Exit();
		}
	}
}
