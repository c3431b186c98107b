/*
 * Holds one ledger entry (a tick timestamp, a description, a signed amount, and adjustment and
 * cleared flags) and turns it to and from a single tab-separated line. A positive amount counts as
 * a deposit (Credit); zero and negative amounts count as withdrawals (Debit).
 */
using System;
using System.Text;

namespace Bankarama
{
	/// <summary>
	/// Single record in an account ledger
	/// </summary>
	public class Transaction 
	{
		protected long timestamp;
		protected string description;
		protected decimal amount;
		protected bool isAdjust;
		protected bool cleared;

		/// <summary>
		/// New entries take the current time and start uncleared; adjustments get a fixed
		/// description.
		/// </summary>
		public Transaction(decimal _amount, bool _isAdjust) 
		{
			timestamp = DateTime.Now.Ticks;
			amount = _amount;
			isAdjust = _isAdjust;
			description = isAdjust? "Adjustment" : String.Empty;
			cleared = false;
		}

		public Transaction(long _timestamp, string _description, decimal _amount, bool _isAdjust, bool _cleared) 
		{
			timestamp = _timestamp;
			description = _description;
			amount = _amount;
			isAdjust = _isAdjust;
			cleared = _cleared;
		}

		public DateTime When
		{
			get 
			{
				return new DateTime(timestamp);
			}
			set 
			{
				timestamp = value.Ticks;
			}
		}

		public long Timestamp
		{
			get 
			{
				return timestamp;
			}
			set 
			{
				timestamp = value;
			}
		}

		public string Description	
		{
			get 
			{
				return description;
			}
			set 
			{
				description = value;
			}
		}

		public decimal Amount 
		{
			get 
			{
				return amount;
			}
			set 
			{
				amount = value;
			}
		}

		public bool IsAdjust 
		{
			get 
			{
				return isAdjust;
			}
		}

		public bool IsDeposit
		{
			get 
			{
				return Amount > 0m;
			}
		}

		public bool IsWithdrawal
		{
			get 
			{
				return !IsDeposit;
			}
		}

		public string TransactionType
		{
			get 
			{
				return IsDeposit? "Credit" : "Debit";
			}
		}

		public bool Cleared
		{ 
			get
			{
				return cleared;
			}
			set
			{
				cleared = value;
			}
		}
		/*
		 * Read and write
		 */

		public static Transaction Parse(string line) 
		{
			try 
			{
				// Fields are ticks, description, amount, adjustment flag and cleared flag; older
				// four-field lines load as uncleared. Any bad or missing field, including fewer
				// than four fields, ends up as a FormatException holding the line.
				string[] p = line.Split('\t');
				long timestamp = long.Parse(p[0]);
				string description = p[1];
				decimal amount = decimal.Parse(p[2]);
				
				// Don't use bool.Parse because TRUE!="true" and FALSE!="false"
				int a = int.Parse(p[3]);
				int c = 0;
				
				// Backwards compatible with v1 data
				if (p.Length > 4)
				{
					c = int.Parse(p[4]);
				}
				
				return new Transaction(timestamp, description, amount, a != 0, c != 0);
			}
			catch (Exception) 
			{
				throw new FormatException("Can't parse Transaction: " + line);
			}
		}

		public string Serialize()
		{
			// Flags are written as 1 or 0, which Parse reads back as nonzero or zero. Example: an
			// uncleared adjustment of 50 writes the ticks, Adjustment, 50, 1 and 0, separated by
			// tabs.
			int a = (isAdjust) ? 1 : 0;
			int c = (cleared) ? 1 : 0;
			StringBuilder buff = new StringBuilder();
			buff.Append(timestamp).Append('\t').Append(description).Append('\t').Append(amount).
				Append('\t').Append(a).Append('\t').Append(c);
			
			return buff.ToString();
		}

		/*
		 * Debug
		 */
      
		override public string ToString() 
		{
			// Multi-line dump of every field for debugging.
			StringBuilder buff = new StringBuilder();
			buff.Append("Amount: ").Append(Amount).Append("\n");
			buff.Append("Timestamp: ").Append(Timestamp).Append("\n");
			buff.Append("Description: ").Append(Description).Append("\n");
			buff.Append("Adjustment: ").Append(isAdjust).Append("\n");
			buff.Append("Cleared: ").Append(cleared).Append("\n");
			
			return buff.ToString();
		}
	}
}
