/*
 * Runs a first start on an empty HOME. A welcome dialog, a new account dialog and an Entering
 * Transactions page open in that order before the main window shows the new account.
 */
using System.IO;
using System.Windows.Forms;
using Bankarama;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartCreatesAnAccountThatTheMainWindowShows()
	{
		Ui.NewHome();
		Ui.Dialogs(
			welcome => { Assert.Equal("Welcome to Bankarama!", Ui.Text(welcome, "welcomeLabel")); Ui.Click(welcome, "itemDone"); },
			newAccount =>
			{
				Ui.Get<TextBox>(newAccount, "nameBox").Text = "Checking";
				// Typed as cents, 12345 gives 123.45, which becomes the balance and the Initial
				// Balance row.
				Ui.Type(newAccount, "balanceBox", "12345");
				Ui.Click(newAccount, "itemSave");
			},
			second => { Assert.Equal("Entering Transactions", Ui.Text(second, "welcomeLabel")); Ui.Click(second, "itemDone"); });
		Form1 form1 = Ui.Start();
		Ui.Done();

		string file = Path.Combine(Ui.Home, "Application Data", "Bankarama", "Checking.bank");
		Assert.True(File.Exists(file));
		Assert.Equal("Checking", Ui.Text(form1, "accountNameLabel"));
		Assert.Equal("$ 123.45", Ui.Text(form1, "balanceLabel"));
		Assert.Equal("Initial Balance", Ui.Get<Label[]>(form1, "descriptionLabels")[0].Text);
		Assert.Equal("+123.45", Ui.Get<Label[]>(form1, "amountLabels")[0].Text);
		form1.Dispose();
	}
}
