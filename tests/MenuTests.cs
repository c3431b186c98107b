/*
 * Checks how the help dialog moves between pages and that the Exit item closes the main window.
 */
using System.Windows.Forms;
using Bankarama;
using Xunit;

public class MenuTests
{
	[Fact]
	public void HelpPagesMoveOnWrapAndStepBack()
	{
		Form1 form1 = Ui.StartWith(100);
		Ui.Dialogs(help =>
		{
			string[] pages = Ui.Get<string[]>(help, "PageText");
			Assert.Equal(pages[0], Ui.Text(help, "label1"));
			Ui.Click(help, "itemMore");
			// After More and these three keys the label shows page 4, four steps on from page 0.
			Ui.Key(help, null, Keys.Right, Keys.Down, Keys.Enter);
			Assert.Equal(pages[4], Ui.Text(help, "label1"));
			Assert.Equal("Quick Instructions", Ui.Text(help, "qiLabel"));
			Ui.Click(help, "itemMore");
			Assert.Equal("About Bankarama", Ui.Text(help, "qiLabel"));
			Ui.Click(help, "itemMore");
			Assert.Equal(pages[0], Ui.Text(help, "label1"));
			Assert.Equal("Quick Instructions", Ui.Text(help, "qiLabel"));
			Ui.Click(help, "itemMore");
			// Escape, and backspace below, each undo the More before them and go back to page 0.
			Ui.Type(help, null, "\x1b");
			Assert.Equal(pages[0], Ui.Text(help, "label1"));
			Ui.Click(help, "itemMore");
			Ui.Type(help, null, "\b");
			Assert.Equal(pages[0], Ui.Text(help, "label1"));
			Ui.Click(help, "itemDone");
		});
		Ui.Click(form1, "itemHelp");
		Ui.Done();
		form1.Dispose();
	}

	[Fact]
	public void ExitEndsTheProgram()
	{
		Form1 form1 = Ui.StartWith(100);
		// Index 6 of the Menu's items disposes the form as soon as it runs.
		Ui.Get<MenuItem>(form1, "itemMenu").MenuItems[6].PerformClick();
		Assert.True(form1.IsDisposed);
		Application.DoEvents();
	}
}
