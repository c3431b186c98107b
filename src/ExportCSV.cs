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
			// The oldest entry gives the start and the newest the end; an account with no
			// transactions gives today for both. Fails if any slot is null, as with an empty
			// stored entry.
			DateTime startTime = (trans.Length > 0) ? trans[trans.Length-1].When : DateTime.Now;
			DateTime endTime = (trans.Length > 0) ? trans[0].When : startTime;
			
			// create CSV input
			StringBuilder sb = new StringBuilder();
			sb.Append("\"Account Name: ").Append(account.Name).Append("\"\n");
			sb.Append("\"Current Balance: ").Append(account.BalanceToString()).Append("\"\n");
			sb.Append("\"Start Date: ").Append(startTime.ToShortDateString()).Append("\"\n");
			sb.Append("\"End Date: ").Append(endTime.ToShortDateString()).Append("\"\n");
			sb.Append("\"Date Posted\",");
			sb.Append("\"Transaction Type\",");
			sb.Append("\"Description\",");
			sb.Append("\"Transaction Amount\"\n");
			for (int j = 0; j < trans.Length; j++)
			{
				Transaction t = trans[j];
				// Each field is quoted, and a quote inside a description is doubled.
				sb.Append("\"").Append(t.When.ToShortDateString()).Append("\",");
				sb.Append("\"").Append(t.TransactionType.ToUpper()).Append("\",");
				sb.Append("\"").Append(t.Description.Replace("\"", "\"\"")).Append("\",");
				sb.Append("\"").Append(t.Amount).Append("\"\n");
			}
			
			return sb.ToString();
		}	
	}
}
