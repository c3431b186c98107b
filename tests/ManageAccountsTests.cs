/*
 * Exercises the Manage Accounts dialog: paging its list, opening a row by digit into Edit Account,
 * renaming with and without replacing, deleting, adding and exporting to CSV. The helpers read the
 * dialog's private row labels and panels through Ui.Get. A row's text is its one-based number on
 * the page, a space and the account name. Each case queues the manage dialog, then the message
 * boxes and edit dialog in the order they open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Bankarama;
using Xunit;

public class ManageAccountsTests
{
	/// <summary>
	/// Copies the label array's text in order, giving one string for each row on the current page.
	/// </summary>
	static string[] Rows(Form manage)
	{
		Label[] labels = Ui.Get<Label[]>(manage, "accountNameLabels");
		string[] rows = new string[labels.Length];
		for (int i = 0; i < labels.Length; i++)
			rows[i] = labels[i].Text;
		return rows;
	}

	/// <summary>
	/// The digit key that opens the named account's row.
	/// </summary>
	static string DigitOf(Form manage, string name)
	{
		// A row matches only when its label is exactly its number, a space and the name. So on a
		// page that lists Checking second, this returns "2".
		string[] rows = Rows(manage);
		for (int i = 0; i < rows.Length; i++)
			if (rows[i] == (i + 1) + " " + name)
				return (i + 1).ToString();
		throw new InvalidOperationException(name + " is not listed");
	}

	static Color Highlight(Form manage, int row)
	{
		return Ui.Get<Panel[]>(manage, "accountPanels")[row].BackColor;
	}

	[Fact]
	public void ListPagesByTwelveAndDigitsOpenARow()
	{
		string dataDir = Ui.NewHome();
		// Thirteen accounts fill one page of twelve and leave one account for a second page.
		for (int i = 1; i <= 13; i++)
			Ui.SaveAccount(dataDir, "Account " + i, i);
		Form1 form1 = Ui.Start();
		string third = null;
		Form[] dialogs = new Form[2];
		Ui.Dialogs(manage =>
		{
			dialogs[0] = manage;
			Assert.Equal("Manage Accounts [1]", Ui.Text(manage, "actionLabel"));
			Assert.Equal(12, Rows(manage).Length);
			Assert.StartsWith("1 Account ", Rows(manage)[0]);
			Ui.Key(manage, null, Keys.Up);
			Ui.Key(manage, null, Keys.Down);
			Assert.Equal(Style.LIST_BG_SELECTED, Highlight(manage, 1));
			// From row 1, ten Downs reach row 11. The eleventh passes to page 2, whose only row
			// holds the thirteenth account.
			for (int i = 0; i < 11; i++)
				Ui.Key(manage, null, Keys.Down);
			Assert.Equal("Manage Accounts [2]", Ui.Text(manage, "actionLabel"));
			Assert.Single(Rows(manage));
			// Up from the first row of page 2 goes back to the last row of page 1.
			Ui.Key(manage, null, Keys.Up);
			Assert.Equal("Manage Accounts [1]", Ui.Text(manage, "actionLabel"));
			Assert.Equal(Style.LIST_BG_SELECTED, Highlight(manage, 11));
			// Deleting the only account on the last page goes back to the page before.
			Ui.Key(manage, null, Keys.Down);
			Ui.Click(manage, "itemDelete");
			Assert.Equal(12, Rows(manage).Length);
			// Substring(2) drops the "3 " prefix, leaving the name that the edit dialog should
			// show.
			third = Rows(manage)[2].Substring(2);
			// Typing the digit opens the edit dialog from inside this step. This step runs on the
			// manage dialog's message loop, so the queued edit step answers the new dialog.
			Ui.Type(manage, null, "3");
			Ui.Click(manage, "itemDone");
		}, Ui.Button("OK"),
		edit =>
		{
			dialogs[1] = edit;
			Assert.Equal(third, Ui.Text(edit, "nameBox"));
			Assert.Equal("Edit Account", Ui.Text(edit, "actionLabel"));
			Ui.Click(edit, "itemCancel");
		});
		Ui.Click(form1, "itemManageAccounts");
		Ui.Done();
		// Both dialogs are let go once they close, not left to the finalizer.
		Assert.True(dialogs[0].IsDisposed);
		Assert.True(dialogs[1].IsDisposed);
		form1.Dispose();
	}

	[Fact]
	public void EditAccountRenamesAndClearsHistory()
	{
		string dataDir = Ui.NewHome();
		// Checking ends at 98 after the withdrawal of 2, and Savings holds 50.
		Account account = Ui.SaveAccount(dataDir, "Checking", 100);
		account.Transact(new Transaction(-2, false));
		account.SaveExternal();
		Ui.SaveAccount(dataDir, "Savings", 50);
		Form1 form1 = Ui.Start();
		// The first menu item is whichever account the menu lists first, so the current name is
		// read back rather than assumed.
		Ui.Get<MenuItem>(form1, "itemAccounts").MenuItems[0].PerformClick();
		Ui.Dialogs(manage =>
		{
			Ui.Type(manage, null, DigitOf(manage, Ui.Text(form1, "accountNameLabel")));
		},
		edit =>
		{
			Ui.Get<TextBox>(edit, "nameBox").Text = "Main";
			Ui.Get<ComboBox>(edit, "currencyComboBox").SelectedIndex = 1;
			Ui.Get<CheckBox>(edit, "promptEveryCb").Checked = true;
			// Clearing history leaves one Initial Balance row equal to the balance. The rename
			// moves the file, so two .bank files remain.
			Ui.Get<CheckBox>(edit, "clearHistoryCb").Checked = true;
			Ui.Click(edit, "itemSave");
		});
		Ui.Click(form1, "itemManageAccounts");
		Ui.Done();

		Account main = Ui.Saved("Main");
		decimal balance = main.Balance;
		Assert.Equal(1, main.TransactionCount);
		Assert.Equal("Initial Balance", main.GetTransaction(0).Description);
		Assert.Equal(balance, main.GetTransaction(0).Amount);
		Assert.Equal("€", main.CurrencySymbol);
		Assert.True(main.PromptEveryTransaction);
		Assert.Equal(2, Directory.GetFiles(dataDir, "*.bank").Length);
		Assert.Equal("Main", Ui.Text(form1, "accountNameLabel"));
		Assert.Equal("€ " + balance.ToString("N"), Ui.Text(form1, "balanceLabel"));

		// A rename onto an existing account replaces that account only when confirmed.
		string other = balance == 98 ? "Savings" : "Checking";
		decimal otherBalance = Ui.Saved(other).Balance;
		// No keeps Main's balance and the other account's file. Yes gives Main the other account's
		// balance and removes that file.
		foreach (string answer in new string[] { "No", "Yes" })
		{
			Ui.Dialogs(manage => Ui.Type(manage, null, DigitOf(manage, other)),
				edit =>
				{
					Ui.Get<TextBox>(edit, "nameBox").Text = "Main";
					Ui.Click(edit, "itemSave");
				},
				Ui.Button(answer));
			Ui.Click(form1, "itemManageAccounts");
			Ui.Done();
			Assert.Equal(answer == "No" ? balance : otherBalance, Ui.Saved("Main").Balance);
			Assert.EndsWith(" " + Ui.Saved("Main").BalanceToString(), Ui.Text(form1, "balanceLabel"));
			Assert.Equal(answer == "No", File.Exists(Path.Combine(Ui.Home, "Application Data", "Bankarama", other + ".bank")));
		}
		form1.Dispose();
	}

	[Fact]
	public void DeleteReplacesTheCurrentAccountAndNewAccountJoinsTheList()
	{
		string dataDir = Ui.NewHome();
		Ui.SaveAccount(dataDir, "Checking", 100);
		Ui.SaveAccount(dataDir, "Savings", 50);
		Form1 form1 = Ui.Start();
		string current = Ui.Text(form1, "accountNameLabel");
		Ui.Messages.Clear();
		Ui.Dialogs(manage =>
		{
			// The dialog opens on the current account, so the first Delete asks about it and is
			// cancelled. The second Delete is confirmed and removes it.
			Ui.Click(manage, "itemDelete");
			Ui.Click(manage, "itemDelete");
			Assert.Equal(new string[] { "1 " + Ui.Get<Account>(manage, "currentAccount").Name }, Rows(manage));
			// With no accounts left, Export has nothing to write.
			Ui.Click(manage, "itemDelete");
			Ui.Click(manage, "itemExportCSV");
			// New opens the edit dialog, which the Travel step answers, and Travel becomes the
			// only listed row.
			Ui.Click(manage, "itemNew");
			Assert.Single(Rows(manage));
			Ui.Click(manage, "itemDone");
		}, Ui.Button("Cancel"), Ui.Button("OK"), Ui.Button("OK"),
			edit =>
			{
				Ui.Get<TextBox>(edit, "nameBox").Text = "Travel";
				Ui.Click(edit, "itemSave");
			});
		Ui.Click(form1, "itemManageAccounts");
		Ui.Done();

		Assert.Equal("Delete Account: Delete " + current + "?", Ui.Messages[0]);
		Assert.False(File.Exists(Path.Combine(Ui.Home, "Application Data", "Bankarama", current + ".bank")));
		Assert.Equal("Travel", Ui.Text(form1, "accountNameLabel"));
		Assert.Single(Ui.Get<MenuItem>(form1, "itemAccounts").MenuItems);
		form1.Dispose();
	}

	[Fact]
	public void ExportWritesACsvFileToMyDocuments()
	{
		Account account = Ui.SaveAccount(Ui.NewHome(), "Checking", 100);
		Transaction t = new Transaction(-2.5m, false);
		t.Description = "Coffee";
		account.Transact(t);
		account.SaveExternal();
		File.WriteAllText(Path.Combine(Ui.Home, "Application Data", "Bankarama", "Empty.bank"), "0\n0\n0\n");
		Form1 form1 = Ui.Start();
		Ui.Messages.Clear();
		Ui.Dialogs(manage =>
		{
			// The rows are "1 Checking" and "2 Empty". Up selects the first row, and Down is
			// pressed only when that row is not the wanted one, so the second pass exports Empty.
			foreach (string row in new string[] { "1 Checking", "1 Empty" })
			{
				Ui.Key(manage, null, Keys.Up);
				if (Rows(manage)[0] != row)
					Ui.Key(manage, null, Keys.Down);
				Ui.Click(manage, "itemExportCSV");
			}
			Ui.Click(manage, "itemDone");
		}, Ui.Button("OK"), Ui.Button("OK"));
		Ui.Click(form1, "itemManageAccounts");
		Ui.Done();

		string folder = Path.Combine(Ui.Home, "My Documents");
		// The file is named after the account and today's date in yyyyMMdd form, and it is written
		// under HOME's My Documents.
		string name = "Checking " + DateTime.Now.ToString("yyyyMMdd") + ".csv";
		Assert.Equal("Export Account: " + name + " exported to " + folder, Ui.Messages[0]);
		string[] lines = File.ReadAllText(Path.Combine(folder, name)).TrimEnd('\n').Split('\n');
		Assert.Equal("\"Account Name: Checking\"", lines[0]);
		Assert.Equal("\"Current Balance: 97.50\"", lines[1]);
		Assert.Equal("\"Date Posted\",\"Transaction Type\",\"Description\",\"Transaction Amount\"", lines[4]);
		Assert.Equal("\"" + DateTime.Now.ToShortDateString() + "\",\"DEBIT\",\"Coffee\",\"-2.5\"", lines[5]);
		Assert.EndsWith("\"CREDIT\",\"Initial Balance\",\"100\"", lines[6]);
		Assert.Equal(7, lines.Length);
		// An account with no transactions gives the header alone.
		lines = File.ReadAllText(Path.Combine(folder, "Empty " + DateTime.Now.ToString("yyyyMMdd") + ".csv")).TrimEnd('\n').Split('\n');
		Assert.Equal(5, lines.Length);
		form1.Dispose();
	}
}
