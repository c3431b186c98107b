using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Bankarama
{
/// <summary>
/// Holds one account's balance, currency index, prompt flag and serialized transactions, newest
/// first, stored in "&lt;dir&gt;\&lt;name&gt;.bank".
/// </summary>
public class Account
{
	public static string EXTENSION = ".bank";

	/// <summary>
	/// Transact refuses any result whose magnitude exceeds this, so balances stay within plus or
	/// minus 99,999,999,999.99.
	/// </summary>
	protected static decimal BALANCE_ABS_LIMIT = 99999999999.99M;
	protected static int MAX_TRANSACTIONS = 128;
	protected static string INITIAL_BALANCE_DESC = "Initial Balance";
	/// <summary>
	/// Currency holds an index into this array; CurrencySymbol throws if it is outside 0 to 9.
	/// </summary>
	protected static string[] CURRENCY_SYMBOLS = new string[] { "$", "€", "£", "¥", "Rp", "kr", "руб", "W", "₤", "R" };
	
	// Required instance variables to restore state
	protected string name;
	protected string path;
	protected decimal balance;
	protected int currency;
	protected bool promptEveryTransaction;
	protected ArrayList transactions; // List of Strings.

	public Account(string _name, string _path)
	{
		name = _name;
		path = _path;
		balance = 0;
		currency = 0;
		transactions = new ArrayList(MAX_TRANSACTIONS);
		promptEveryTransaction = false;
	}
	
	public decimal Transact(Transaction t)
	{
		// The limit is checked before any state changes, so a rejected transaction leaves balance
		// and list untouched.
		decimal newBalance = balance + t.Amount;
		if (Math.Abs(newBalance) > BALANCE_ABS_LIMIT)
		{
			throw new ArithmeticException("Balance out of range: " + newBalance);
		}
		
		balance = newBalance;
		// Inserting at index 0 keeps the list newest first; SaveExternal and LoadExternal keep
		// only the first MAX_TRANSACTIONS entries.
		transactions.Insert(0, t.Serialize());
		return balance;
	}
	
	public decimal SetInitialBalance(decimal initialBalance)
	{
		// Resetting to zero first makes the result equal initialBalance rather than adding to an
		// existing balance.
		balance = 0;
		Transaction t = new Transaction(initialBalance, true);
		t.Description = INITIAL_BALANCE_DESC;
		return Transact(t);
	}
	
	public string BalanceToString() { return balance.ToString("N"); }
	public string Name { get { return name; } set { name = value; } }
	public decimal Balance { get { return balance; } }
	
	public int Currency { get { return currency; } set { currency = value; } }
		
	public string CurrencySymbol { get { return CURRENCY_SYMBOLS[currency]; } }
	
	public static string[] CurrencySymbols { get { return CURRENCY_SYMBOLS; } }

	public Transaction GetTransaction(int index)
	{
		return Transaction.Parse((string)transactions[index]);
	}
	
	public void UpdateTransaction(Transaction tNew, int index)
	{
		Transaction tOld = GetTransaction(index);
		// The balance shifts by the difference, e.g. changing -20 to -50 lowers it by 30. No range
		// check is applied here.
		if (tNew.Amount != tOld.Amount)
		{
			// update balance
			balance += tNew.Amount - tOld.Amount;
		}
		
		transactions[index] = tNew.Serialize();
	}
	
	public void DeleteTransaction(int index)
	{
		Transaction t = GetTransaction(index);
		transactions.RemoveAt(index);
		// Undoes the removed amount, so deleting a deposit of 100 lowers the balance by 100.
		balance -= t.Amount;
	}
	
	public Transaction[] GetTransactions(int howMany, int offset)
	{
		Transaction[] trans = new Transaction[howMany];
		for (int i = 0, realI = offset, transCount = transactions.Count; i < howMany && realI < transCount; i++, realI = offset + i)
		{
			string transS = (string) transactions[realI];
			if (transS.Equals(string.Empty))
				continue;
			trans[i] = Transaction.Parse(transS);
		}
		return trans;
	}
	
	public int TransactionCount { get { return transactions.Count; } }
	public void ClearTransactions()
	{
		transactions = new ArrayList(MAX_TRANSACTIONS);
	}

	public bool PromptEveryTransaction { get { return promptEveryTransaction; } set { promptEveryTransaction = value; } }
	
	public void SaveExternal()
	{
		StreamWriter sw = new StreamWriter(FilePath);
		sw.WriteLine(balance);
		sw.WriteLine(currency);
		// Written as 1 or 0 so LoadExternal can tell this format by a third line of length one.
		sw.WriteLine(promptEveryTransaction?1:0);
		for (int i = 0; i < MAX_TRANSACTIONS && i < transactions.Count; i++)
		{
			string transactionStr = (string) transactions[i];
			if (transactionStr == null || transactionStr.Equals(string.Empty))
				continue;

			sw.Write(transactionStr);
			sw.Write('\n');
		}
		
		sw.Close();
	}
	
	public void Rename(String newname)
	{
		String newFilePath = getFullFilePath(newname, path);
		// The file is moved and the name changed only when overwrite is confirmed; otherwise
		// nothing changes. File.Move replaces no file, so a confirmed one is deleted first,
		// unless only the case differs, where it can be this account's own file.
		if (Util.ConfirmOverwrite(newFilePath))
		{
			if (String.Compare(newFilePath, FilePath, true) != 0)
				File.Delete(newFilePath);
			File.Move(FilePath, newFilePath);
			Name = newname;
		}
		
	}
	
	public static void Delete(String delname, String dirPath)
	{
		String delFilePath = getFullFilePath(delname, dirPath);
		File.Delete(delFilePath);
	}
	
	protected static string getFullFilePath(string accountName, string dirPath)
	{
		StringBuilder sb = new StringBuilder();
		// For example dirPath "\Data" and name "Checking" give "\Data\Checking.bank".
		sb.Append(dirPath).Append(@"\").Append(accountName).Append(EXTENSION);
		return sb.ToString();
	}
	
	public string FilePath { get { return getFullFilePath(name, path); } }
	public bool Exists { get { return File.Exists(FilePath); } }
	
	public static Account LoadExternal(string accountName, string dirPath)
	{
		// cannot use Account filepath property, we are somewhat in a static method.
		string filePath = getFullFilePath(accountName, dirPath);
		// A missing file yields a fresh account with zero balance, currency 0 and no transactions.
		Account account = new Account(accountName, dirPath);
		if (File.Exists(filePath))
		{
			StreamReader sr = new StreamReader(filePath);
			
			try
			{
				// deserialize the account state
				account.balance = decimal.Parse(sr.ReadLine());
				account.currency = int.Parse(sr.ReadLine());
				string t = sr.ReadLine();
				string trans = sr.ReadToEnd();

				// A third line longer than one character is taken as the first transaction of a
				// file with no currency line; the second line then held the prompt flag, so it is
				// moved there and currency falls back to 0. Such a file with no transactions has
				// no third line at all.
				if (t == null || t.Length > 1)
				{
					// if Length were 1, this WOULD be original account file format
					account.promptEveryTransaction = account.currency == 1;
					account.currency = 0;
					trans = t+'\n'+trans;
				}
				else
				{
					account.promptEveryTransaction = int.Parse(t)==1;
				}
				string[] transList = trans.Split('\n');

				// transactions is initialized to a size MAX_TRANSACTIONS
				// however, it can later resize to accommodate more if the > MAX_TRANSACTIONS threshhold is reached.
				// this resize ability is fine, because we MUST iterate through
				// the entire transaction list to sort them by date.
				for (int i = 0; i < MAX_TRANSACTIONS && i < transList.Length; ++i)
				{
					if (transList[i] != "")
						account.transactions.Add(transList[i]);
				}
			}
			catch (Exception)
			{
				// something got corrupted
				// inform the user of the error
				// and return a small string the error.
				sr.Close();
				throw new FileNotFoundException("Failed to open " + filePath);
							
			}

			sr.Close();
		}
		return account;
	}
}
}
