/*
 * Lists the account files in the data directory twelve to a page, one shaded row per account, and
 * lets the user pick one by arrow keys, digit keys or the menu to edit, delete, create or export
 * it. Every page change, creation or deletion rebuilds the rows from a fresh directory listing,
 * and later lookups read the account name back out of the row labels. The selection is kept as a
 * row index within the page and drawn by swapping row colours. The form closes with OK or Cancel,
 * and the caller reads the possibly changed current account from CurrentAccount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Bankarama
{
	/// <summary>
	/// Select an account
	/// </summary>
	public class ManageAccountsForm : Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label actionLabel;
		private System.Windows.Forms.MenuItem itemDone;
		private System.Windows.Forms.MenuItem itemMenu;
		private System.Windows.Forms.MenuItem itemEdit;
		private System.Windows.Forms.MenuItem itemNew;
		private System.Windows.Forms.MenuItem itemDelete;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel[] accountPanels;
		private System.Windows.Forms.Label[] accountNameLabels;
		private System.Windows.Forms.Label noAccountsLabel;

		static private Point ACCOUNTS_LOCATION 		= new Point(2, 19);
		static private Size  ACCOUNT_PANEL_SIZE 	= new Size(Form1.FORM_WIDTH - 22 - 3, 20);
		static private Point LABEL_LOCATION 		= new Point(2, 3);
		static private Size  LABEL_SIZE 			= new Size(Form1.FORM_WIDTH - 22 - 5, 15);

		/// <summary>
		/// Page size; the paging maths in BuildAccountsList and the key handlers all use it.
		/// </summary>
		static private int ACCOUNTS_PER_PAGE		= 12;
		static private string ACTION_TITLE			= "Manage Accounts";

		private System.Windows.Forms.MenuItem itemExport;
		private System.Windows.Forms.MenuItem itemExportCSV;

		protected string dataDir;
		protected Account currentAccount;

		/// <summary>
		/// pageNum is zero-based; currentIndex is the selected row on this page, not in the whole
		/// list; panelCount is the number of rows on this page; accountCount is the number of files
		/// in the directory.
		/// </summary>
		protected int pageNum 		= 0;
		protected int currentIndex;
		protected int panelCount;
		protected int accountCount;
		

		public ManageAccountsForm(string _dataDir, Account _currentAccount)
		{
			InitializeComponent();

			currentAccount = _currentAccount;
			dataDir = _dataDir;

			BuildAccountsList();
		}

		private void BuildAccountsList()
		{
			// Build array of file string
			int fileIndex = pageNum * ACCOUNTS_PER_PAGE;
			string[] files = Directory.GetFiles(dataDir, "*" + Account.EXTENSION);
			accountCount = files.Length;
			// Example: 30 files with pageNum 2 start at file 24 and leave 6, so 6 rows are built;
			// a full page caps at 12.
			int panelsLeft = accountCount - fileIndex;

			// Account labels
			panelCount = (panelsLeft > ACCOUNTS_PER_PAGE) ? ACCOUNTS_PER_PAGE : panelsLeft;
			accountPanels = new Panel[panelCount];
			accountNameLabels = new Label[panelCount];

			// Highlight the current account
			int indexToSelect = 0;

			// Display the page
			for (int i = 0; i < panelCount; i++)
			{
				// Get the account name from the file
				string file = new FileInfo(files[i + fileIndex]).Name;
				// The name is the file name up to the first occurrence of the extension.
				string accountName = file.Substring(0, file.IndexOf(Account.EXTENSION));

				// Selects the current account's row if it is on this page; otherwise row 0 stays
				// selected.
				if (currentAccount != null && accountName.Equals(currentAccount.Name))
				{
					indexToSelect = i;
				}

				// Panel
				Panel accountPanel = new Panel();
				accountPanel.Location = new Point(
					ACCOUNTS_LOCATION.X,
					ACCOUNTS_LOCATION.Y + ACCOUNT_PANEL_SIZE.Height * i);
				accountPanel.Size = ACCOUNT_PANEL_SIZE;
				accountPanels[i] = accountPanel;

				// Label
				Label accountLabel = CreateLabel();
				accountNameLabels[i] = accountLabel;

				accountPanel.Controls.Add(accountLabel);
				Controls.Add(accountPanel);

				Color bgColor = Util.isEven(i) ? Style.LIST_BG_SHADED : Style.LIST_BG_UNSHADED;
				accountPanels[i].BackColor = bgColor;
				accountNameLabels[i].BackColor = bgColor;
				accountNameLabels[i].ForeColor = Style.FORE_COLOR;
				// The label text is the page-relative row number, a space and the name;
				// GetNameFromIndex depends on this format, cutting at the first space.
				accountNameLabels[i].Text = (i + 1) + " " + accountName;
			}

			// With no rows, index 0 is past the empty arrays, so the highlight calls skip the
			// colours and DisplayHighlight disables Edit and Delete.
			SetIndex(indexToSelect);

			// Display if there are no accounys
			if (panelCount == 0)
			{
				noAccountsLabel = CreateLabel();
				noAccountsLabel.Location = ACCOUNTS_LOCATION;

				noAccountsLabel.Font = Style.DISABLED_FONT;
				noAccountsLabel.ForeColor = Style.DISABLED_COLOR;
				noAccountsLabel.Text = "(no accounts)";
				Controls.Add(noAccountsLabel);
			}

			// Action label
			int pageDisplay = pageNum + 1;
			// The page number shows only when the accounts fill more than one page.
			if (accountCount > ACCOUNTS_PER_PAGE)
			{
				actionLabel.Text = ACTION_TITLE + " [" + pageDisplay + "]";
			}
			else
			{
				actionLabel.Text = ACTION_TITLE;
			}
		}

		private void RebuildAccountsList()
		{
			// The labels live inside the panels, so removing the panels clears them too; without
			// this, new rows would stack on the old ones.
			for (int i = 0; i < accountPanels.Length; i++)
			{
				Controls.Remove(accountPanels[i]);
			}

			if (noAccountsLabel != null)
			{
				Controls.Remove(noAccountsLabel);
				noAccountsLabel = null;
			}

			BuildAccountsList();
		}

		private Label CreateLabel()
		{
			Label label = new Label();
			label.Font = Style.MANAGE_ACCOUNTS_LIST_FONT;
			label.Location = LABEL_LOCATION;
			label.Size = LABEL_SIZE;

			return label;
		}

		public Account CurrentAccount
		{
			get 
			{
				return currentAccount;
			}
		} 

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.itemDone = new System.Windows.Forms.MenuItem();
			this.itemMenu = new System.Windows.Forms.MenuItem();
			this.itemEdit = new System.Windows.Forms.MenuItem();
			this.itemNew = new System.Windows.Forms.MenuItem();
			this.itemDelete = new System.Windows.Forms.MenuItem();
			this.itemExport = new System.Windows.Forms.MenuItem();
			this.itemExportCSV = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.actionLabel = new System.Windows.Forms.Label();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.itemDone);
			this.mainMenu1.MenuItems.Add(this.itemMenu);
			// 
			// itemDone
			// 
			this.itemDone.Text = "Done";
			this.itemDone.Click += new System.EventHandler(this.itemDone_Click);
			// 
			// itemMenu
			// 
			this.itemMenu.MenuItems.Add(this.itemEdit);
			this.itemMenu.MenuItems.Add(this.itemDelete);
			this.itemMenu.MenuItems.Add(this.itemExport);
			this.itemMenu.MenuItems.Add(this.itemNew);
			this.itemMenu.Text = "Menu";
			// 
			// itemEdit
			// 
			this.itemEdit.Text = "Edit Account";
			this.itemEdit.Click += new System.EventHandler(this.itemEdit_Click);
			// 
			// itemNew
			// 
			this.itemNew.Text = "New Account";
			this.itemNew.Click += new System.EventHandler(this.itemNew_Click);
			// 
			// itemDelete
			// 
			this.itemDelete.Text = "Delete Account";
			this.itemDelete.Click += new System.EventHandler(this.itemDelete_Click);
			//
			// itemExportCSV
			//
			this.itemExportCSV.Text = "CSV (Excel)";
			this.itemExportCSV.Click += new System.EventHandler(this.itemExportCSV_Click);
			// 
			// itemExport
			// 
			this.itemExport.MenuItems.Add(this.itemExportCSV);
			this.itemExport.Text = "Export Account";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.ForestGreen;
			this.panel1.Controls.Add(this.actionLabel);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Size = new System.Drawing.Size(Form1.FORM_WIDTH, 18 + Form1.QHEIGHT);
			// 
			// actionLabel
			// 
			this.actionLabel.BackColor = System.Drawing.Color.ForestGreen;
			this.actionLabel.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.actionLabel.ForeColor = System.Drawing.Color.White;
			this.actionLabel.Location = new System.Drawing.Point(2, 1);
			this.actionLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 21, 15 + Form1.QHEIGHT);
			this.actionLabel.Text = ACTION_TITLE;
			// 
			// ManageAccountsForm
			// 
			this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Text = "Bankarama";
			this.KeyPress += new KeyPressEventHandler(ManageAccountsForm_KeyPress);
			this.KeyDown += new KeyEventHandler(ManageAccountsForm_KeyDown);
		}

		private void itemExportCSV_Click(object sender, EventArgs e)
		{
			// With no accounts, or one that fails to load, GetAccount returns null and nothing is
			// exported.
			Account account = GetAccount(currentIndex);
			if (account != null)
				DoExport(new ExportCSV(account));
		}

		private void DoExport(ExportAccount exporter)
		{
			// Create file name
			string extension = exporter.GetExtension();

			// The file name is the account name, a space, today's date as yyyyMMdd and the
			// exporter's extension, and it is placed in the folder Util reports.
			StringBuilder buff = new StringBuilder(exporter.Account.Name);
			buff.Append(" ").Append(DateTime.Now.ToString("yyyyMMdd")).Append(extension);
			string fileName = buff.ToString();

			// Find MyDocuments
			StringBuilder pathBuff = new StringBuilder(512);
			// The folder path is written into the 512-character buffer and read back on the next
			// line.
			Util.SHGetSpecialFolderPath(0, pathBuff, Util.CSIDL_PERSONAL, false);
			string path = pathBuff.ToString();

			string absolutePath = path + Path.DirectorySeparatorChar + fileName;

			if (WriteFile("Export Account", absolutePath, exporter.GetExport()))
			{
				MessageBox.Show(fileName + " exported to " + path, "Export Account", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		private bool WriteFile(string description, string filename, string contents)
		{
			try 
			{
				// StreamWriter on a path overwrites an existing export of the same name; any
				// failure is reported and gives false, so no success message follows.
				StreamWriter writer = new StreamWriter(filename);
				writer.Write(contents);
				writer.Close();
				return true;
			}
			catch (Exception)
			{
				MessageBox.Show("Unable to write the file. "
					+ "Please check permissions settings and try again.",
					"Export Account", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void ManageAccountsForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Map hardware buttons to menu shortcuts
			switch (e.KeyCode)
			{
				case Keys.Up:
				{
					if (currentIndex > 0)
					{
						SetIndex(currentIndex - 1);
					}
					else if (pageNum > 0)
					{
						// Go to prev list
						pageNum--;
						RebuildAccountsList();
						// Every page before the last is full, so its last row is index 11.
						SetIndex(ACCOUNTS_PER_PAGE - 1);
					}

					e.Handled = true;
					break;
				}
				case Keys.Down:
				{
					if (currentIndex < panelCount - 1)
					{
						SetIndex(currentIndex + 1);
					}
					else if ((pageNum + 1)*ACCOUNTS_PER_PAGE < accountCount)
					{
						// Go to next list
						pageNum++;
						RebuildAccountsList();
					}

					e.Handled = true;
					break;
				}
				case Keys.Enter:
				{
					EditAccount(currentIndex);
					e.Handled = true;
					break;
				}
			}
		}

		private void SetIndex(int i)
		{
			ClearHighlight();
			currentIndex = i;
			DisplayHighlight();
		}

		/*
		 * Process hardware buttons
		 */
		private void ManageAccountsForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Process digits
			char keyChar = e.KeyChar;

			if ('0' <= keyChar && keyChar <= '9') 
			{
				int digit = (int)Char.GetNumericValue(keyChar);
				// Digit n opens row n-1 of this page; 0 and digits past the last row give a bad
				// index, which GetAccount turns into null.
				EditAccount(digit - 1);
				e.Handled = true;
			}

			if (e.KeyChar == '\x1B' || e.KeyChar == '\b')
			{
				// Escape and backspace cancel the form.
				EndDialog(DialogResult.Cancel);
				e.Handled = true;
			}
		}

		/*
		 * Edit selected account
		 */
		protected void EditAccount(int index)
		{
			Account account = GetAccount(index);
			if (account == null) 
			{
				return;
			}

			// Worked out before the edit, because the editor may rename the account.
			bool isCurrent = currentAccount != null && account.Name.Equals(currentAccount.Name);

			EditAccountForm editAccountForm = new EditAccountForm(account);
			if (editAccountForm.ShowDialog() == DialogResult.OK)
			{
				// Keep track of modified current account, or of the one that replaced it by taking
				// its name
				if (isCurrent || (currentAccount != null && editAccountForm.Account.Name.Equals(currentAccount.Name)))
				{
					currentAccount = editAccountForm.Account;
				}

				// A saved edit also closes this form with OK.
				EndDialog(DialogResult.OK);
			}
			editAccountForm.Dispose();
		}

		private Account GetAccount(int index)
		{
			// A name that no longer has a file shows a message; a row index outside the page
			// returns null without one.
			try 
			{
				string name = GetNameFromIndex(index);
				return Account.LoadExternal(name, dataDir);
			}
			catch (FileNotFoundException) 
			{
				MessageBox.Show("Account not found", "Edit Account", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return null;
			}
			catch (IndexOutOfRangeException) 
			{
				// Invalid key stroke
				return null;
			}
		}

		private string GetNameFromIndex(int index)
		{
			// Drop the list number
			string label = accountNameLabels[index].Text;
			// Example: "3 Savings" yields "Savings"; an index outside the arrays throws
			// IndexOutOfRangeException, which GetAccount catches.
			return label.Substring(label.IndexOf(' ') + 1);
		}

		protected void ClearHighlight()
		{
			// Guards against index 0 on an empty page, where the arrays have no element.
			if (currentIndex < accountPanels.Length)
			{
				Color bgColor = Util.isEven(currentIndex) ? Style.LIST_BG_SHADED : Style.LIST_BG_UNSHADED;
				accountPanels[currentIndex].BackColor = bgColor;
				accountNameLabels[currentIndex].BackColor = bgColor;
			}
		}

		protected void DisplayHighlight()
		{
			if (currentIndex < accountPanels.Length)
			{
				accountPanels[currentIndex].BackColor = Style.LIST_BG_SELECTED;
				accountNameLabels[currentIndex].BackColor = Style.LIST_BG_SELECTED;

				itemEdit.Enabled = itemDelete.Enabled = true;
			}
			else
			{
				itemEdit.Enabled = itemDelete.Enabled = false;
			}
		}

		private void itemEdit_Click(object sender, EventArgs e)
		{
			EditAccount(currentIndex);
		}

		private void itemNew_Click(object sender, EventArgs e)
		{
			// The new-account editor takes the directory; a saved account becomes current, so the
			// rebuilt page highlights it if it is on this page.
			EditAccountForm editAccountForm = new EditAccountForm(dataDir);
			if (editAccountForm.ShowDialog() == DialogResult.OK)
			{
				currentAccount = editAccountForm.Account;
				RebuildAccountsList();
			}
			editAccountForm.Dispose();
		}

		private void itemDelete_Click(object sender, EventArgs e)
		{
			string name = GetNameFromIndex(currentIndex);
			DialogResult result = MessageBox.Show("Delete " + name + "?", 
				"Delete Account", 
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (result.Equals(DialogResult.OK))
			{
				// Delete the file
				try 
				{
					Account.Delete(name, dataDir);
					// The only account on the last page takes that page with it.
					if (pageNum > 0 && panelCount == 1)
						pageNum--;
				}
				catch (Exception)
				{
					MessageBox.Show("Failed to delete account", "Delete Account", 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}

				// Rebuilt even when deletion failed, so the list matches the directory.
				RebuildAccountsList();

				// Reset current account if it was deleted
				if (currentAccount != null && name.Equals(currentAccount.Name))
				{
					// A deleted current account is replaced by row 0 of the rebuilt page; with no
					// rows left the lookup throws and the current account becomes null.
					try 
					{
						string nameToLoad = GetNameFromIndex(0);
						currentAccount = Account.LoadExternal(nameToLoad, dataDir);
					}
					catch (Exception) 
					{
						currentAccount = null;
					}
				}
			}
		}

		private void itemDone_Click(object sender, EventArgs e)
		{
			EndDialog(DialogResult.OK);
		}

		private void EndDialog(DialogResult result)
		{
			// DialogResult is set before Close so the caller's ShowDialog returns it.
			DialogResult = result;
			Close();
		}
	}
}
