using System;
using System.Text;
using System.Windows.Forms;

namespace Bankarama
{
	public class ExportCSV : ExportAccount
	{
		public ExportCSV(Account a) : base(a)
		{
		}
		
		public override string GetExtension() { return @".csv";	}
		
		public override string GetExport()
		{
			// The array fills from the newest entry, so trans[0] is the latest and the last
			// element the oldest.
			Transaction[] trans = account.GetTransactions(account.TransactionCount,0);
			// Fails on an account with no transactions or if any slot is null, as with an empty
			// stored entry.
			DateTime startTime = trans[0].When;
			DateTime endTime = trans[trans.Length-1].When;
			
			// create CSV input
			StringBuilder sb = new StringBuilder();
			sb.Append("\"Account Name: ").Append(account.Name).Append("\"\n");
			sb.Append("\"Current Balance: ").Append(account.BalanceToString()).Append("\"\n");
			// Start Date comes from the newest entry and End Date from the oldest, because of the
			// list order.
			sb.Append("\"Start Date: ").Append(startTime.ToShortDateString()).Append("\"\n");
			sb.Append("\"End Date: ").Append(endTime.ToShortDateString()).Append("\"\n");
			sb.Append("\"Date Posted\",");
			sb.Append("\"Transaction Type\",");
			sb.Append("\"Description\",");
			sb.Append("\"Transaction Amount\"\n");
			for (int j = 0; j < trans.Length; j++)
			{
				Transaction t = (Transaction)trans[j];
				// Each field is quoted, but quotes inside descriptions are not escaped.
				sb.Append("\"").Append(t.When.ToShortDateString()).Append("\",");
				sb.Append("\"").Append(t.TransactionType.ToUpper()).Append("\",");
				sb.Append("\"").Append(t.Description).Append("\",");
				sb.Append("\"").Append(t.Amount).Append("\"\n");
			}
			
			return sb.ToString();
		}	
	}
}
