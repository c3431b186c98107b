/*
 * Exercises entering and editing transactions on the main window: the keypad amount, the Withdraw
 * and Deposit soft keys, the detail dialog, the history list, and the balance and trial limits.
 * Keys reach the window through its off-screen text box. Each result is checked on screen and in
 * the file read back by Ui.Saved, where GetTransaction(0) is the newest transaction.
 */
using System;
using System.Windows.Forms;
using Bankarama;
using Xunit;

public class TransactionTests
{
	/// <summary>
	/// Returns the text of one row in one of the main window's per-row label arrays, such as
	/// descriptionLabels or amountLabels.
	/// </summary>
	static string Row(Form1 form1, string labels, int row)
	{
		return Ui.Get<Label[]>(form1, labels)[row].Text;
	}

	[Fact]
	public void KeypadBuildsTheAmountInCents()
	{
		Form1 form1 = Ui.StartWith(0);
		Ui.Type(form1, "12345");
		Assert.Equal("123.45", Ui.Text(form1, "inputAmtLabel"));
		// Backspace drops the last digit, so 12345 cents becomes 1234, shown as 12.34.
		Ui.Type(form1, "\b");
		Assert.Equal("12.34", Ui.Text(form1, "inputAmtLabel"));
		// Escape also drops a digit, leaving 123 cents. Then w and e append 1 and 2, giving 12312
		// cents, which is 123.12.
		Ui.Type(form1, "\x1b" + "we");
		Assert.Equal("123.12", Ui.Text(form1, "inputAmtLabel"));
		// The last 9 would pass 9,999,999.99 and is dropped.
		Ui.Type(form1, "999999");
		Assert.Equal("1,231,299.99", Ui.Text(form1, "inputAmtLabel"));
		form1.Dispose();
	}

	[Fact]
	public void WithdrawAndDepositFromTheSoftKeysAndEnter()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Type(form1, "500");
		Ui.Click(form1, "itemPrimaryTransact");
		Assert.Equal("$ 95.00", Ui.Text(form1, "balanceLabel"));

		Ui.Key(form1, Keys.Right);
		Assert.Equal("Deposit", Ui.Get<MenuItem>(form1, "itemPrimaryTransact").Text);
		// Right switches to Deposit, so 250 cents adds 2.50 to 95.00 for 97.50.
		Ui.Type(form1, "250");
		Ui.Click(form1, "itemPrimaryTransact");
		Assert.Equal("$ 97.50", Ui.Text(form1, "balanceLabel"));

		// The Menu's first item and Left toggle too.
		Ui.Type(form1, "100");
		Ui.Click(form1, "itemSecondaryTransact");
		Ui.Key(form1, Keys.Left);
		Ui.Click(form1, "itemSecondaryTransact");
		Ui.Dialogs(detail => { Assert.Equal("Deposit", Ui.Text(detail, "transactionLabel")); Ui.Click(detail, "itemSave"); });
		Ui.Key(form1, Keys.Enter);
		Ui.Done();
		Assert.Equal("$ 98.50", Ui.Text(form1, "balanceLabel"));

		Account saved = Ui.Saved("Checking");
		Assert.Equal(98.50m, saved.Balance);
		// The transactions are the initial balance, -5, +2.50 and +1.00. Newest first, index 2 is
		// the withdrawal.
		Assert.Equal(4, saved.TransactionCount);
		Assert.Equal(-5m, saved.GetTransaction(2).Amount);
		form1.Dispose();
	}

	[Fact]
	public void TransactionScreenTakesDescriptionAmountAndDate()
	{
		Form1 form1 = Ui.StartWith(100);
		DateTime today = DateTime.Now.Date;
		Ui.Dialogs(detail =>
		{
			MatchComboBox combo = Ui.Get<MatchComboBox>(detail, "quickDescCombo");
			Assert.Equal("ATM", combo.Items[1]);
			// 2 matches A, B or C at the next letter.
			Ui.KeyUp(detail, "quickDescCombo", Keys.D2);
			Assert.Equal("ATM", combo.SelectedItem);
			Ui.KeyUp(detail, "quickDescCombo", Keys.D2);
			Assert.Equal("Accountant", combo.SelectedItem);
			// Leaving the list and coming back starts over; a key may pass a space.
			Ui.Call(combo, "OnGotFocus", EventArgs.Empty);
			Ui.KeyUp(detail, "quickDescCombo", Keys.D2);
			Assert.Equal("ATM", combo.SelectedItem);
			// After A, these keys give u, t and o; 7 passes the space to reach R, and 3 gives e,
			// matching Auto Repair.
			foreach (Keys key in new Keys[] { Keys.D8, Keys.D8, Keys.D6, Keys.D7, Keys.D3 })
				Ui.KeyUp(detail, "quickDescCombo", key);
			Assert.Equal("Auto Repair", combo.SelectedItem);
			// A typed description wins over the list.
			Ui.Key(detail, "descriptionBox", Keys.R);
			Ui.Get<TextBox>(detail, "descriptionBox").Text = "Rent check";
			// The 999 typed here gives 9.99, which replaces the 5.00 typed on the main window. The
			// withdrawal leaves 100 - 9.99 = 90.01.
			Ui.Type(detail, "amountBox", "999");
			Ui.Key(detail, "dateBox", Keys.Right, Keys.Right, Keys.Left);
			Ui.Click(detail, "itemSave");
		});
		Ui.Type(form1, "500");
		Ui.Key(form1, Keys.Enter);
		Ui.Done();

		Transaction t = Ui.Saved("Checking").GetTransaction(0);
		Assert.Equal("Rent check", t.Description);
		Assert.Equal(-9.99m, t.Amount);
		Assert.Equal(today.AddDays(1), t.When.Date);
		Assert.Equal("$ 90.01", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void CancelAndEscapeLeaveTheAccountUnchanged()
	{
		Form1 form1 = Ui.StartWith(100);
		// One detail dialog is closed by Cancel and the other by Escape in the description list,
		// and neither adds a transaction.
		Ui.Dialogs(detail => Ui.Click(detail, "itemCancel"),
			detail => Ui.Type(detail, "quickDescCombo", "\x1b"));
		Ui.Type(form1, "500");
		Ui.Key(form1, Keys.Enter);
		Ui.Type(form1, "500");
		Ui.Key(form1, Keys.Enter);
		Ui.Done();

		Account saved = Ui.Saved("Checking");
		Assert.Equal(100m, saved.Balance);
		Assert.Equal(1, saved.TransactionCount);
		Assert.Equal("$ 100.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void UsedDescriptionIsListedFirstAfterARestart()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Dialogs(detail =>
		{
			Ui.Get<MatchComboBox>(detail, "quickDescCombo").SelectedItem = "Groceries";
			Ui.Click(detail, "itemSave");
		});
		Ui.Type(form1, "500");
		Ui.Key(form1, Keys.Enter);
		Ui.Done();
		Assert.Equal("Groceries", Ui.Saved("Checking").GetTransaction(0).Description);
		form1.Dispose();

		form1 = Ui.Start();
		Ui.Dialogs(deposit =>
		{
			Assert.Equal("Advance", Ui.Get<MatchComboBox>(deposit, "quickDescCombo").Items[1]);
			Ui.Click(deposit, "itemCancel");
		},
		withdrawal =>
		{
			// The saved use moves Groceries to index 1 of the withdrawal list only; the deposit
			// list still has Advance there.
			Assert.Equal("Groceries", Ui.Get<MatchComboBox>(withdrawal, "quickDescCombo").Items[1]);
			Ui.Click(withdrawal, "itemCancel");
		});
		Ui.Type(form1, "500");
		// Right then Enter opens the deposit dialog, and Left then Enter opens the withdrawal
		// dialog, matching the order of the queued steps.
		Ui.Key(form1, Keys.Right, Keys.Enter, Keys.Left, Keys.Enter);
		Ui.Done();
		form1.Dispose();
	}

	[Fact]
	public void DescribeEveryTransactionOpensTheTransactionScreenForTheSoftKey()
	{
		Account account = Ui.SaveAccount(Ui.NewHome(), "Checking", 100);
		// With this flag set, the primary soft key opens the detail dialog instead of posting at
		// once. Saving the dialog still withdraws 5.00.
		account.PromptEveryTransaction = true;
		account.SaveExternal();
		Form1 form1 = Ui.Start();
		Ui.Dialogs(detail => Ui.Click(detail, "itemSave"));
		Ui.Type(form1, "500");
		Ui.Click(form1, "itemPrimaryTransact");
		Ui.Done();
		Assert.Equal(95m, Ui.Saved("Checking").Balance);
		form1.Dispose();
	}

	/// <summary>
	/// Saves Checking with 100 and count withdrawals of 1, described T1 to Tcount. The balance is
	/// therefore 100 minus count.
	/// </summary>
	static Form1 StartWithHistory(int count)
	{
		Account account = Ui.SaveAccount(Ui.NewHome(), "Checking", 100);
		for (int i = 1; i <= count; i++)
		{
			Transaction t = new Transaction(-1, false);
			t.Description = "T" + i;
			account.Transact(t);
		}
		account.SaveExternal();
		return Ui.Start();
	}

	[Fact]
	public void HistorySelectsScrollsAndEditsARow()
	{
		Form1 form1 = StartWithHistory(9);
		int rows = Ui.Get<Panel[]>(form1, "transactionPanels").Length;
		Assert.Equal(7, rows);
		// Newest first, the list starts at T9. Eight Downs over seven rows scroll it one row, so
		// it shows T8 down to T2 with T2 selected.
		for (int i = 0; i < rows + 1; i++)
			Ui.Key(form1, Keys.Down);
		// The list scrolled one row, and the last visible row is selected.
		Assert.Equal("T8", Row(form1, "descriptionLabels", 0));
		Assert.Equal("T2", Row(form1, "descriptionLabels", rows - 1));
		Assert.Equal(Style.LIST_BG_SELECTED, Ui.Get<Panel[]>(form1, "transactionPanels")[rows - 1].BackColor);
		// Up selects T3, the row above, which the Enter below opens.
		Ui.Key(form1, Keys.Up);
		Assert.Equal(Style.LIST_BG_SELECTED, Ui.Get<Panel[]>(form1, "transactionPanels")[rows - 2].BackColor);

		Ui.Dialogs(detail =>
		{
			Assert.Equal("$ 1.00", Ui.Text(detail, "amountBox"));
			// The box shows the amount without its sign. Typing 1500 makes it 15.00, and the row
			// stays a withdrawal.
			Ui.Type(detail, "amountBox", "1500");
			Ui.Click(detail, "itemSave");
		});
		Ui.Key(form1, Keys.Enter);
		Ui.Done();

		Account saved = Ui.Saved("Checking");
		// T3 is index 6, counting newest first from T9. Changing its -1 to -15 takes the balance
		// from 91 down to 77.
		Assert.Equal(-15m, saved.GetTransaction(6).Amount);
		Assert.Equal(77m, saved.Balance);
		Assert.Equal("$ 77.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void ClearedMarkTogglesAndDeleteReversesTheAmount()
	{
		Form1 form1 = StartWithHistory(2);
		Ui.Key(form1, Keys.Down);
		// Down selects T2, the newest row. Space marks it cleared, # removes the mark and * sets
		// it again.
		Ui.Type(form1, " ");
		Assert.Equal("-1.00 [C]", Row(form1, "amountLabels", 0));
		Assert.True(Ui.Saved("Checking").GetTransaction(0).Cleared);
		Ui.Type(form1, "#");
		Assert.Equal("-1.00", Row(form1, "amountLabels", 0));
		Ui.Type(form1, "*");
		Assert.True(Ui.Saved("Checking").GetTransaction(0).Cleared);

		Assert.Equal("Delete Transaction", Ui.Get<MenuItem>(form1, "itemSecondaryTransact").Text);
		// The first Delete is cancelled and leaves three transactions. The second is confirmed and
		// removes T2, reversing its -1 so the balance returns to 99.
		Ui.Dialogs(Ui.Button("Cancel"), Ui.Button("OK"));
		Ui.Click(form1, "itemSecondaryTransact");
		Assert.Equal(3, Ui.Saved("Checking").TransactionCount);
		Ui.Click(form1, "itemSecondaryTransact");
		Ui.Done();

		Account saved = Ui.Saved("Checking");
		Assert.Equal(2, saved.TransactionCount);
		Assert.Equal("T1", saved.GetTransaction(0).Description);
		Assert.Equal(99m, saved.Balance);
		Assert.Equal("T1", Row(form1, "descriptionLabels", 0));
		form1.Dispose();
	}

	[Fact]
	public void AdjustBalanceAddsTheDifference()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Dialogs(adjust =>
		{
			// 8000 cents sets a target balance of 80.00. The adjustment saved is the difference,
			// 80 - 100 = -20.
			Ui.Type(adjust, "balanceBox", "8000");
			Ui.Click(adjust, "itemOK");
		});
		Ui.Click(form1, "itemAdjustment");
		Ui.Done();

		Transaction t = Ui.Saved("Checking").GetTransaction(0);
		Assert.True(t.IsAdjust);
		Assert.Equal(-20m, t.Amount);
		Assert.Equal("$ 80.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void BalancePastTheLimitIsRefused()
	{
		// Depositing 5.00 onto this balance passes the limit, so a message box opens and nothing
		// is saved or shown.
		Form1 form1 = Ui.StartWith(99999999999.00m);
		Ui.Messages.Clear();
		Ui.Dialogs(Ui.Button("OK"));
		Ui.Key(form1, Keys.Right);
		Ui.Type(form1, "500");
		Ui.Click(form1, "itemPrimaryTransact");
		Ui.Done();

		Assert.StartsWith("Boy, you're rich!: Balance out of range", Ui.Messages[0]);
		Account saved = Ui.Saved("Checking");
		Assert.Equal(99999999999.00m, saved.Balance);
		Assert.Equal(1, saved.TransactionCount);
		Assert.Equal("$ 99,999,999,999.00", Ui.Text(form1, "balanceLabel"));
		form1.Dispose();
	}

	[Fact]
	public void TrialLimitStopsTheHundredAndSecondTransaction()
	{
		// The initial balance and 100 withdrawals of 1 make 101 transactions and a zero balance.
		// The next withdrawal opens BuyNowForm instead of posting.
		Form1 form1 = StartWithHistory(100);
		Ui.Dialogs(buy => { Assert.IsType<BuyNowForm>(buy); Ui.Click(buy, "itemDone"); });
		Ui.Type(form1, "500");
		Ui.Click(form1, "itemPrimaryTransact");
		Ui.Done();

		Account saved = Ui.Saved("Checking");
		Assert.Equal(101, saved.TransactionCount);
		Assert.Equal(0m, saved.Balance);
		form1.Dispose();
	}
}
