/*
 * Base class for account exporters: each holds an Account and supplies a file extension and the
 * exported text.
 */
using System.Windows.Forms;

namespace Bankarama
{
	public abstract class ExportAccount
	{
		protected Account account;
		
		public ExportAccount(Account a)
		{
			account = a;
		}
		
		public Account Account { get { return account; } }
		
		public abstract string GetExtension();
		public abstract string GetExport();
	}
}
