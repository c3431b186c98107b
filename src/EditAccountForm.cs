/*
 * A dialog that creates a new account or edits an existing one. The constructor used picks the
 * mode through the newaccount flag, which must be set before InitializeComponent because the
 * layout reads it. Currency and the checkbox write to the account as soon as they change. Done
 * checks the name, applies the settings, renames if needed, saves, and closes with OK; Cancel,
 * Escape or Backspace close with Cancel. The caller reads the result through the Account property.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Bankarama
{
public class EditAccountForm : System.Windows.Forms.Form
{  
    #region Data Declarations

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label actionLabel;
    private System.Windows.Forms.Label nameLabel;
    private System.Windows.Forms.TextBox nameBox;
    private System.Windows.Forms.MenuItem itemSave;
    private System.Windows.Forms.MenuItem itemCancel;      
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.Label balanceLabel;
    private System.Windows.Forms.TextBox balanceBox;
    private System.Windows.Forms.Label currencyLabel;
    private System.Windows.Forms.ComboBox currencyComboBox;
    private System.Windows.Forms.CheckBox promptEveryCb;
    private System.Windows.Forms.CheckBox clearHistoryCb;
    
    protected Account account;
    protected bool newaccount;
    
    /// <summary>
    /// These are added to Path.InvalidPathChars, which does not include them (under Mono it holds
    /// none of " < > | either) but they cannot appear in a file name.
    /// </summary>
    static private char[] MORE_INVALID_CHARS = new char[] {'?', '*', ':', '\\', '/', '"', '<', '>', '|'};
    
    /// <summary>
    /// Set by the first key press in the balance box. Until then, focusing the box selects all of
    /// its text.
    /// </summary>
    private bool balanceBoxBeenEdited = false;
    
    /// <summary>
    /// Collects the keystrokes for the initial balance, starting at 0. Its Amount becomes the
    /// initial balance when a new account is saved.
    /// </summary>
    protected InputAmount inputAmount = new InputAmount(0);
    
    #endregion

    #region Constructors
    
    /// <summary>
    /// Only this mode lays out the balance fields, and it hides the clear-history box, so history
    /// can only be cleared when editing.
    /// </summary>
    public EditAccountForm(string dirPath) 
    {
        newaccount = true;
        InitializeComponent();

        account = new Account(string.Empty, dirPath);

        clearHistoryCb.Hide();            
       
        populateForm();
    } 
    

    /// <summary>
    /// The balance controls are created but never positioned or given a handler in this mode, and
    /// are then hidden.
    /// </summary>
    public EditAccountForm(Account _account) 
    {
        newaccount = false;
        InitializeComponent();
        actionLabel.Text = "Edit Account";
        balanceLabel.Hide();
        balanceBox.Hide();

        account = _account;

        populateForm();
    }

    #endregion
    
    #region Properties
    
    public Account Account
    {
        get { return account; }
    }
    
    #endregion

    #region Public/Protected Methods
    
    /// <summary>
    /// Setting SelectedIndex raises currencyComboBox_SelectedIndexChanged, which writes the index
    /// back to the account and redraws the balance text.
    /// </summary>
    private void populateForm()
    {
        nameBox.Text= account.Name;

        promptEveryCb.Checked = account.PromptEveryTransaction;

        currencyComboBox.SelectedIndex = account.Currency;

        nameBox.GotFocus += new EventHandler(this.nameBox_GotFocus);

        balanceBox.GotFocus += new EventHandler(this.balanceBox_GotFocus);
    }
    
    
    /// <summary>
    /// Stacks the controls downward with currHeight, adding 19 after a label and 28 after a field.
    /// For a new account the name label sits at 25, the name box at 44, the balance label at 72,
    /// the balance box at 91, currency at 119, the prompt box at 147 and clear-history at 175. When
    /// editing, currency moves up to 72.
    /// </summary>
    private void InitializeComponent() 
    {  
        int inputFieldWidth = (Form1.FORM_WIDTH - 24);
        
        #region mainMenu1
		
		this.mainMenu1 = new System.Windows.Forms.MainMenu();
		this.itemSave = new System.Windows.Forms.MenuItem();
        this.itemCancel = new System.Windows.Forms.MenuItem();
		
		this.mainMenu1.MenuItems.Add(this.itemSave);
        this.mainMenu1.MenuItems.Add(this.itemCancel);
		
		// itemSave
		this.itemSave.Text = "Done";
		this.itemSave.Click += new System.EventHandler(this.itemSave_Click);
		
		// itemCancel
		this.itemCancel.Text = "Cancel";
		this.itemCancel.Click += new System.EventHandler(this.itemCancel_Click);
		
		#endregion
        
        #region panel1Description
        
        this.panel1 = new System.Windows.Forms.Panel();
		this.actionLabel = new System.Windows.Forms.Label();
		
		// panel1
		this.panel1.BackColor = System.Drawing.Color.ForestGreen;
        this.panel1.Controls.Add(this.actionLabel);
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Size = new System.Drawing.Size(Form1.FORM_WIDTH, 18 + Form1.QHEIGHT);
		
		// actionLabel
		this.actionLabel.BackColor = System.Drawing.Color.ForestGreen;
        this.actionLabel.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
        this.actionLabel.ForeColor = System.Drawing.Color.White;
        this.actionLabel.Location = new System.Drawing.Point(2, 1);
        this.actionLabel.Size = new System.Drawing.Size(inputFieldWidth, 15 + Form1.QHEIGHT);
        this.actionLabel.Text = "New Account";
        
        #endregion

        int currHeight = 25;
        int labelHeightAdder = 19;
        int boxHeightAdder = 28;

        #region Account Name
        
        this.nameLabel = new System.Windows.Forms.Label();
        this.nameBox = new System.Windows.Forms.TextBox();

        // nameLabel
        this.nameLabel.ForeColor = Style.FORE_COLOR;
        this.nameLabel.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
        this.nameLabel.Location = new System.Drawing.Point(4, currHeight);
        this.nameLabel.Size = new System.Drawing.Size(inputFieldWidth, 16 + Form1.QHEIGHT);
        this.nameLabel.Text = "Account Name";

        currHeight += labelHeightAdder;

        // nameBox
        this.nameBox.ForeColor = Style.FORE_COLOR;
        this.nameBox.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Regular);
        this.nameBox.Location = new System.Drawing.Point(4, currHeight);
        this.nameBox.Size = new System.Drawing.Size(inputFieldWidth, 23);
        this.nameBox.Text = "Account Name";
        this.nameBox.MaxLength = 128;

        #endregion
        currHeight += boxHeightAdder;
        
        
        #region Account Balance
        this.balanceLabel = new System.Windows.Forms.Label();
        this.balanceBox = new System.Windows.Forms.TextBox();

        if (newaccount == true)
        {
            // balanceLabel
            this.balanceLabel.ForeColor = Style.FORE_COLOR;
            this.balanceLabel.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
            this.balanceLabel.Location = new System.Drawing.Point(4, currHeight);
            this.balanceLabel.Size = new System.Drawing.Size(inputFieldWidth, 16 + Form1.QHEIGHT);
            this.balanceLabel.Text = "Initial Balance";
    
            currHeight += labelHeightAdder;
    
            // balanceBox
            this.balanceBox.ForeColor = Style.FORE_COLOR;
            this.balanceBox.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Regular);
            this.balanceBox.Location = new System.Drawing.Point(4, currHeight);
            this.balanceBox.Size = new System.Drawing.Size(inputFieldWidth, 23);
            this.balanceBox.Text = "";
            this.balanceBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.balanceBox_KeyPress);
                    
            currHeight += boxHeightAdder;
        }
           
        #endregion
        
        
        #region Account currency

        this.currencyLabel = new System.Windows.Forms.Label();
        this.currencyComboBox = new System.Windows.Forms.ComboBox();

        // currencyLabel
        this.currencyLabel.ForeColor = Style.FORE_COLOR;
        this.currencyLabel.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
        this.currencyLabel.Location = new System.Drawing.Point(4, currHeight);
        this.currencyLabel.Size = new System.Drawing.Size((inputFieldWidth / 2), 16 + Form1.QHEIGHT);
        this.currencyLabel.Text = "Currency";
        
        // dropdown width
        int ddListWidth = (this.currencyLabel.Size.Width - 16);

        // currencyComboBox
        this.currencyComboBox.ForeColor = Style.FORE_COLOR;
        this.currencyComboBox.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Regular);
        this.currencyComboBox.Location = new System.Drawing.Point((inputFieldWidth - ddListWidth), currHeight);
        this.currencyComboBox.Size = new System.Drawing.Size(ddListWidth, 23);
        
        // Populate the currency list dropdown
        string[] symbols = Bankarama.Account.CurrencySymbols;
        for (int i=0; i<symbols.Length; i++)
            this.currencyComboBox.Items.Add(symbols[i]);

        this.currencyComboBox.SelectedIndexChanged += new EventHandler(this.currencyComboBox_SelectedIndexChanged);

        currHeight += boxHeightAdder;
        #endregion
        
        
        #region Prompt for each transaction check box

        this.promptEveryCb = new System.Windows.Forms.CheckBox();

        // promptEveryCb
        this.promptEveryCb.ForeColor = Style.FORE_COLOR;
        this.promptEveryCb.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Regular);
        this.promptEveryCb.Location = new System.Drawing.Point(4, currHeight);
        this.promptEveryCb.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 14, 16 + Form1.QHEIGHT);
        this.promptEveryCb.Text = "Describe every transaction";

        this.promptEveryCb.CheckStateChanged += new System.EventHandler(this.promptEveryCb_CheckStateChanged);

        currHeight += boxHeightAdder;
        #endregion

        #region Clear history check box

        this.clearHistoryCb = new System.Windows.Forms.CheckBox();

        // clearHistoryCb
        this.clearHistoryCb.ForeColor = Style.FORE_COLOR;
        this.clearHistoryCb.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Regular);
        this.clearHistoryCb.Location = new System.Drawing.Point(4, currHeight);
        this.clearHistoryCb.Size = new System.Drawing.Size(Form1.FORM_WIDTH - 14, 16 + Form1.QHEIGHT);
        this.clearHistoryCb.Text = "Clear transaction history";

        #endregion


        #region Form
        this.ClientSize = new System.Drawing.Size(Form1.FORM_WIDTH, Form1.FORM_HEIGHT);
        this.Controls.Add(balanceLabel);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.nameBox);
        this.Controls.Add(this.balanceBox);
        this.Controls.Add(this.currencyLabel);
        this.Controls.Add(this.currencyComboBox);
        this.Controls.Add(promptEveryCb);
        this.Controls.Add(clearHistoryCb);
        this.Menu = this.mainMenu1;
        this.Text = "Bankarama";

        this.KeyPress += new KeyPressEventHandler(this.EditAccountForm_KeyPress);
        #endregion
    }
    #endregion
    
    #region Event Handler Methods

    protected override void Dispose( bool disposing ) 
    {
        base.Dispose(disposing);
    }   
    

    private void nameBox_GotFocus(object sender, System.EventArgs e)
    {
        SetInputMode.Set(nameBox, SetInputMode.EIMMF_SETCLR_SHIFT | SetInputMode.EIMMF_SHIFT);
    }

    private void balanceBox_GotFocus(object sender, System.EventArgs e)
    {
        if (! balanceBoxBeenEdited)
            balanceBox.SelectAll();

        SetInputMode.Set(balanceBox, SetInputMode.EIM_NUMBERS);
    }

    /// <summary>
    /// Also called with a null e from the currency handler. That redraws the text without consuming
    /// a key; the text is always rebuilt as the currency symbol, a space, and inputAmount.
    /// </summary>
    private void balanceBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e != null)
        {
            balanceBoxBeenEdited = true;
            inputAmount.HandleKeyPress(e);
        }

        // Show the amount
        balanceBox.Text = new StringBuilder(account.CurrencySymbol).Append(" ").Append(inputAmount.ToString()).ToString();
    }

    private void currencyComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The change goes to the account at once, not only when Done is pressed.
        account.Currency = this.currencyComboBox.SelectedIndex;
        this.balanceBox_KeyPress(this, null);
    }

    /// <summary>
    /// The order matters: validate, confirm any overwrite, change history and balance, set the
    /// prompt flag, rename, then save. Every early return leaves the dialog open.
    /// </summary>
    private void itemSave_Click(object sender, System.EventArgs e)
    {
        // Trim white space from name
        nameBox.Text = nameBox.Text.Trim();

        if (nameBox.Text.Equals(string.Empty))
        {
            MessageBox.Show("Please enter an account name.", "Save Account", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            return;
        }
        else
        {
            // Make sure that the user-entered filename is not a different extension
            if ((nameBox.Text.IndexOf(".") == 0))
            {
                MessageBox.Show("The account name may not begin with a period (.)", "Account Name", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // A rejected name is replaced with the account's current name.
                nameBox.Text = account.Name;
                return;
            }
            
            // Make sure there are no other weird characters in the account name
            if ((nameBox.Text.IndexOfAny(Path.InvalidPathChars) != -1) || ((nameBox.Text.IndexOfAny(MORE_INVALID_CHARS)!=-1)))
            {
                MessageBox.Show(@"A file name cannot contain any of the following characters: \/:*?""<>|", "Account Name", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                nameBox.Text = account.Name;
                return;
            }
        }

        // Only new accounts check for an existing file, because a new name could match an account
        // already saved there. An edited account has its new name from Rename, which asks itself.
        // This comes before any change to the account, so a declined overwrite leaves it as it was.
        if (newaccount)
        {
            account.Name = nameBox.Text;
            if (!Util.ConfirmOverwrite(account.FilePath))
                return;
        }

        // Clear transaction log if desired
        if (clearHistoryCb.Checked)
        {
            account.ClearTransactions();
            account.SetInitialBalance(account.Balance);
        }

        // Runs after the clear step, which only an edited account can reach, so a new account
        // always takes inputAmount as its initial balance.
        if (newaccount)
        {
            // Set the initial account balance
            account.SetInitialBalance(inputAmount.Amount);
        }
        
        // Prompt for each transaction
        account.PromptEveryTransaction = promptEveryCb.Checked;
        
        // If account name has changed, rename
        if (!nameBox.Text.Equals(account.Name) && !newaccount)
        {
            // For a new account Name already equals the text, so only an edit reaches this point.
            // On failure the old name is shown again.
            try
            {
                account.Rename(nameBox.Text);
            }
            catch (Exception)
            {
                ExceptionHandlers.HandleRenameAccountException();
                nameBox.Text = account.Name;
                return;
            }
        }

        // Save the account
        try
        {
            account.SaveExternal();
        }
        catch (Exception)
        {
            // Any changes already made to the account object stay in memory.
            ExceptionHandlers.HandleSaveAccountException();
            return;
        }
        
        EndDialog(DialogResult.OK); 
    } 
    

    private void itemCancel_Click(object sender, System.EventArgs e) 
    {
        EndDialog(DialogResult.Cancel);
    }
    

    private void EditAccountForm_KeyPress(object sender, KeyPressEventArgs e)
    {
        if ((e.KeyChar == (char)27) || ((e.KeyChar == (char)8)))
        {
            /* escape or backspace key */
            EndDialog(DialogResult.Cancel);
            e.Handled = true;
        }
    }
    

    /// <summary>
    /// DialogResult is set before Close so that the caller sees the result.
    /// </summary>
    private void EndDialog(DialogResult result) 
    {
        DialogResult = result;
        Close();
    }


    private void promptEveryCb_CheckStateChanged(object sender, System.EventArgs e)
    {
        // This overlaps with itemSave_Click, which sets the same flag again from the checkbox.
        account.PromptEveryTransaction = promptEveryCb.Checked;
    }

    #endregion
}
}
