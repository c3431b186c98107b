/*
 * Exercises creating, refusing, replacing and opening accounts through the main window's menus.
 * Each case starts on a fresh HOME with Ui.StartWith or Ui.NewHome. It queues answers for the
 * modal dialogs with Ui.Dialogs before clicking the item that opens them, and checks with Ui.Done
 * that every answer was used. It then reads the account back from its file with Ui.Saved and
 * compares it with the labels on the main window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Bankarama;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// Returns a step that fills the account dialog and saves it. balanceKeys are typed as cents,
	/// so "250000" becomes 2500.00. currency is the combo index; in these cases 0, 1 and 2 give $,
	/// € and £.
	/// </summary>
	static Action<Form> Fill(string name, string balanceKeys, int currency, bool describe)
	{
		return form =>
		{
			Ui.Get<TextBox>(form, "nameBox").Text = name;
			Ui.Type(form, "balanceBox", balanceKeys);
			Ui.Get<ComboBox>(form, "currencyComboBox").SelectedIndex = currency;
			Ui.Get<CheckBox>(form, "promptEveryCb").Checked = describe;
			Ui.Click(form, "itemSave");
		};
	}

	[Fact]
	public void NewAccountIsSavedAndShown()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Dialogs(form =>
		{
			// The name box sets its input mode on focus and leaves the mouse free for other taps.
			Ui.Call(Ui.Get<TextBox>(form, "nameBox"), "OnGotFocus", EventArgs.Empty);
			Assert.False(Ui.Get<TextBox>(form, "nameBox").Capture);
			Fill("Savings", "250000", 2, true)(form);
		});
		// The answers are queued first because the click does not return until the modal account
		// dialog has closed.
		Ui.Click(form1, "itemNewAccount");
		Ui.Done();

		Account saved = Ui.Saved("Savings");
		Assert.Equal(2500m, saved.Balance);
		Assert.Equal("£", saved.CurrencySymbol);
		Assert.True(saved.PromptEveryTransaction);
		Assert.Equal("Savings", Ui.Text(form1, "accountNameLabel"));
		Assert.Equal("£ 2,500.00", Ui.Text(form1, "balanceLabel"));
		// Checking, which StartWith made, and the new Savings give two entries.
		Assert.Equal(2, Ui.Get<MenuItem>(form1, "itemAccounts").MenuItems.Count);
		form1.Dispose();
	}

	[Fact]
	public void NewAccountRefusesBadNames()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Messages.Clear();
		Form edit = null;
		Ui.Dialogs(form =>
		{
			edit = form;
			// A lone space counts as no name and a leading period is refused. Each of the other
			// eight names holds one character a file name cannot take. Every refusal opens one
			// message box, which one of the ten OK steps answers.
			foreach (string name in new string[] { " ", ".hidden", "a/b", "a:b", "a*b", "a?b", "a\"b", "a<b", "a|b", "a\\b" })
			{
				Ui.Get<TextBox>(form, "nameBox").Text = name;
				Ui.Click(form, "itemSave");
			}
			Ui.Click(form, "itemCancel");
		}, Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"),
			Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"), Ui.Button("OK"));
		Ui.Click(form1, "itemNewAccount");
		Ui.Done();

		Assert.Equal("Save Account: Please enter an account name.", Ui.Messages[0]);
		Assert.Equal("Account Name: The account name may not begin with a period (.)", Ui.Messages[1]);
		for (int i = 2; i < 10; i++)
			Assert.StartsWith("Account Name: A file name cannot contain", Ui.Messages[i]);
		// Only the Checking file from StartWith is there, so no refused name reached the disk.
		Assert.Single(Directory.GetFiles(Path.Combine(Ui.Home, "Application Data", "Bankarama"), "*.bank"));
		// The dialog that owned the messages is let go at once, not left to the finalizer.
		Assert.True(edit.IsDisposed);
		form1.Dispose();
	}

	[Fact]
	public void ExistingAccountIsReplacedOnlyWhenConfirmed()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Messages.Clear();
		// Both fills run on the same dialog. Answering No keeps it open, so the second fill saves
		// Cash with 4000 cents, which is 40.00.
		Ui.Dialogs(form => { Fill("Checking", "", 0, false)(form); Fill("Cash", "4000", 0, false)(form); }, Ui.Button("No"));
		Ui.Click(form1, "itemNewAccount");
		Ui.Done();
		Assert.Contains("Checking.bank already exists", Ui.Messages[0]);
		Assert.Equal(100m, Ui.Saved("Checking").Balance);
		// The declined name left no Initial Balance row behind in the account saved next.
		Account cash = Ui.Saved("Cash");
		Assert.Equal(1, cash.TransactionCount);
		Assert.Equal(40m, cash.GetTransaction(0).Amount);

		Ui.Dialogs(Fill("Checking", "500", 0, false), Ui.Button("Yes"));
		Ui.Click(form1, "itemNewAccount");
		Ui.Done();
		// Yes replaces Checking, and 500 cents gives 5.00.
		Assert.Equal(5m, Ui.Saved("Checking").Balance);
		Assert.Equal("$ 5.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void AccountsMenuOpensAnAccountThatTheNextStartOpensToo()
	{
		string dataDir = Ui.NewHome();
		Ui.SaveAccount(dataDir, "Checking", 100);
		Ui.SaveAccount(dataDir, "Savings", 200);
		// An old file: the prompt flag on the second line, and no transactions yet.
		File.WriteAllText(Path.Combine(dataDir, "Old.bank"), "12.34\r\n1\r\n");
		Form1 form1 = Ui.Start();
		MenuItem accounts = Ui.Get<MenuItem>(form1, "itemAccounts");
		// The three entries are Checking, Savings and Old.
		Assert.Equal(3, accounts.MenuItems.Count);
		foreach (MenuItem item in accounts.MenuItems)
			if (item.Text == "Old")
				item.PerformClick();
		Assert.Equal("$ 12.34", Ui.Text(form1, "balanceLabel"));
		foreach (MenuItem item in accounts.MenuItems)
			if (item.Text == "Savings")
				item.PerformClick();
		Assert.Equal("Savings", Ui.Text(form1, "accountNameLabel"));
		Assert.Equal("$ 200.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();

		// A new Form1 on the same HOME opens Savings, the account last picked from the menu.
		form1 = Ui.Start();
		Assert.Equal("Savings", Ui.Text(form1, "accountNameLabel"));
		form1.Dispose();
	}
}
