/*
 * A dialog for entering a new account balance. It opens showing the given amount with its currency
 * symbol. The first key typed into the box resets the amount to zero, so typing replaces the shown
 * balance. Each key then goes to InputAmount, and the box is redrawn from the symbol and that
 * value. Done closes the dialog with OK. Cancel, or Escape or Back reaching the form itself,
 * closes it with Cancel. The caller then reads Amount.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace Bankarama
{
public class AdjustmentInputForm : Form
{
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Label actionLabel;
	private System.Windows.Forms.MenuItem itemOK;
	private System.Windows.Forms.MenuItem itemCancel;
	private System.Windows.Forms.MainMenu mainMenu1;
	private System.Windows.Forms.Label balanceLabel;
	private System.Windows.Forms.TextBox balanceBox;
	protected InputAmount inputAmount;
	protected string currencySymbol;
	private bool balanceBoxBeenEdited = false;

	public AdjustmentInputForm(decimal amount, string _currencySymbol)
	{
		InitializeComponent();
		inputAmount = new InputAmount(amount);
		currencySymbol = _currencySymbol;
		// The starting text replaces the designer's sample text. With symbol "$" and amount
		// 1234.5, the "N" format gives "$ 1,234.50" under an en-US culture.
		balanceBox.Text = new StringBuilder(currencySymbol).Append(" ").Append(amount.ToString("N")).ToString();
		// This is hooked up after InitializeComponent, so the box is switched to numeric input
		// every time it gains focus.
		balanceBox.GotFocus += new EventHandler(balanceBox_GotFocus);
		balanceBox.Focus();
		balanceBox.SelectAll();
	}
	
	/// <summary>
	/// Until a key is typed this is the amount passed to the constructor. After the first key, it
	/// is whatever InputAmount built up from zero.
	/// </summary>
	public decimal Amount { get { return inputAmount.Amount; } }

	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		#region BB-specific code
		mainMenu1 = new MainMenu();
		itemOK = new MenuItem();
		itemCancel = new MenuItem();
		mainMenu1.MenuItems.Add(itemOK);
		mainMenu1.MenuItems.Add(itemCancel);
		itemOK.Text = "Done";
		itemOK.Click += new EventHandler(itemSave_Click);
		itemCancel.Text = "Cancel";
		itemCancel.Click += new EventHandler(itemCancel_Click);
		
		
		#endregion

		this.panel1 = new System.Windows.Forms.Panel();
		this.actionLabel = new System.Windows.Forms.Label();
		this.balanceLabel = new System.Windows.Forms.Label();
		this.balanceBox = new System.Windows.Forms.TextBox();
		this.panel1.BackColor = Color.ForestGreen;
		this.panel1.Controls.Add(this.actionLabel);
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Size = new System.Drawing.Size(Form1.FORM_WIDTH, 18+Form1.QHEIGHT);
		this.actionLabel.BackColor = Color.ForestGreen;
		this.actionLabel.Font = new System.Drawing.Font("Nina", 9f, System.Drawing.FontStyle.Bold);
		this.actionLabel.ForeColor = Color.White;
		this.actionLabel.Location = new System.Drawing.Point(2, 1);
		this.actionLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH-21, 16+Form1.QHEIGHT);
		this.actionLabel.Text = "Adjust Balance";
		this.balanceLabel.ForeColor = Style.FORE_COLOR;
		this.balanceLabel.Font = new System.Drawing.Font("Nina", 10f, System.Drawing.FontStyle.Bold);
		this.balanceLabel.Location = new System.Drawing.Point(2, 25);
		this.balanceLabel.Size = new System.Drawing.Size(Form1.FORM_WIDTH-24, 16+Form1.QHEIGHT);
		this.balanceLabel.Text = "Enter New Balance";
		this.balanceBox.Font = new System.Drawing.Font("Nina", 10f, System.Drawing.FontStyle.Regular);
		this.balanceBox.Location = new System.Drawing.Point(2, 44);
		this.balanceBox.Size = new System.Drawing.Size(Form1.FORM_WIDTH-24, 23);
		this.balanceBox.Text = "$ 127,001.05";
		this.balanceBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.balanceBox_KeyPress);
		this.balanceBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.balanceBox_KeyDown);
		this.BackColor = Style.BACK_COLOR;
		this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
		this.Controls.Add(this.balanceLabel);
		this.Controls.Add(this.panel1);
		this.Controls.Add(this.balanceBox);
		this.Menu = mainMenu1;
		this.Text = "Bankarama";
		this.KeyPress += new KeyPressEventHandler(AdjustmentInputForm_KeyPress);
	}
	
	/// <summary>
	/// Left and Right are marked handled here, so the box does not act on them. Up and every other
	/// key pass through unchanged.
	/// </summary>
	private void balanceBox_KeyDown(object sender, KeyEventArgs e)
	{		
		switch (e.KeyCode)
		{
					case Keys.Left:
						e.Handled = true;
						break;
					case Keys.Up:
						break;
					case Keys.Right:
						e.Handled = true;
						break;
					default:
						break;
		}
	} 
	#endregion

	protected override void Dispose(bool disposing)
	{
		base.Dispose (disposing);
	}
	
	
	
	#region BB-speific handlers
	private void balanceBox_GotFocus(object sender, EventArgs e)
	{
		SetInputMode.Set(balanceBox, SetInputMode.EIM_NUMBERS);
	}

	private static char[] MORE_INVALID_CHARS = new char[] { '?', '*', ':', '\\', '/' };
	/// <summary>
	/// The flag is set only once, so zeroing happens on the first key alone. The text is rebuilt
	/// whole after every key instead of being edited in place.
	/// </summary>
	private void balanceBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (!balanceBoxBeenEdited)
		{
			balanceBoxBeenEdited = true;
			inputAmount.Amount = 0;
		}
		inputAmount.HandleKeyPress(e);
		balanceBox.Text = new StringBuilder(currencySymbol).Append(" ").Append(inputAmount).ToString();
	}
	
	private void itemSave_Click(object sender, EventArgs e)
	{
		this.EndDialog(DialogResult.OK);
	}

	private void itemCancel_Click(object sender, EventArgs e)
	{
		this.EndDialog(DialogResult.Cancel);
	}

	/// <summary>
	/// Escape or Back ends the dialog as a cancel, just like the Cancel menu item.
	/// </summary>
	private void AdjustmentInputForm_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == (char)Keys.Escape || e.KeyChar == (char)Keys.Back)
		{
			this.EndDialog(DialogResult.Cancel);
			e.Handled = true;
		}
	}

	/// <summary>
	/// DialogResult is set before Close so that a caller that showed this form modally gets the
	/// chosen result.
	/// </summary>
	private void EndDialog(System.Windows.Forms.DialogResult result)
	{
		this.DialogResult = result;
		this.Close();
	}
	#endregion
}
}
