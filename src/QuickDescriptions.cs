/*
 * Keeps description suggestions for three transaction types. Each type has a preferred list of
 * recently used entries, loaded from a text file and saved back to it. Each type also has a
 * combined list for callers: an empty first entry, then the preferred entries, most recent first,
 * then the canned entries not already preferred. AddDescription moves a description to the front
 * of its preferred list and rebuilds the combined list. SaveDescriptions writes the three
 * preferred lists between marker lines, which LoadDescriptions reads back in the same order.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace Bankarama {
	/// <summary>
	/// Summary description for QuickDescriptions.
	/// </summary>
	public class QuickDescriptions {

		#region -=Constants=-
		private const int INIT_CAP = 255;
		/// <summary>
		/// This cap is applied only by AddDescription; loading adds every line of the file.
		/// </summary>
		private const int PREF_LIM = 30;
		
		/// <summary>
		/// Type codes accepted by GetDescriptions and AddDescription; any other value gives null or
		/// is ignored.
		/// </summary>
		public const int	WITHDRAWAL	= 0;
		public const int    DEPOSIT		= 1;
		public const int    ADJUSTMENT	= 2;
		#endregion
		
		#region -=Membership=-
		/// <summary>
		/// Combined lists handed out by GetDescriptions. combineLists clears and refills them in
		/// place, so a caller's reference sees later changes.
		/// </summary>
		private ArrayList withdrawalDescs = new ArrayList(INIT_CAP);
		private ArrayList depositDescs = new ArrayList(INIT_CAP);
		private ArrayList adjustmentDescs = new ArrayList(INIT_CAP);
		
		/// <summary>
		/// Preferred lists, most recently used first; only these are saved to the file.
		/// </summary>
		private ArrayList prefWd = new ArrayList(PREF_LIM);
		private ArrayList prefDep = new ArrayList(PREF_LIM);
		private ArrayList prefAdj = new ArrayList(PREF_LIM);
		
		private string filename;
		#endregion
		
		#region -=Instantiation=-
		/// <summary>
		/// filename is _path, a backslash, then _filename: path \Docs and name d.txt give
		/// \Docs\d.txt. Loading runs here, so the lists are usable as soon as the constructor
		/// returns.
		/// </summary>
		public QuickDescriptions(string _filename, string _path) {
			this.filename = new System.Text.StringBuilder()
				.Append(_path)
				.Append("\\")
				.Append(_filename)
				.ToString();
			LoadDescriptions();
		}
		#endregion
		
		#region -=Class Methods=-
		#region -=Helper methods=-
		/// <summary>
		/// Lines go to withdrawals until a "=====" line, then to deposits, then after "-----" to
		/// adjustments, mirroring SaveDescriptions. A read error ends loading but keeps the lines
		/// already read. With no file, each combined list is just the empty entry plus its canned
		/// entries.
		/// </summary>
		private void LoadDescriptions() {
			if ( File.Exists(this.filename) ) {
				ArrayList destList = this.prefWd;
				StreamReader sr = new StreamReader(this.filename);
				try {
					string line;
					while ( (line = sr.ReadLine()) != null ) {
						if ( line.Equals("=====") ) {
							destList = this.prefDep;
						} else if ( line.Equals("-----") ) {
							destList = this.prefAdj;
						} else {
							destList.Add(line);
						}
					}
				} catch( Exception ) {
					// bah nevermind
				}
				// This runs after the catch, so the reader is closed even when a read throws.
				sr.Close();
			}
			
			// Rebuild other lists
			combineLists( this.withdrawalDescs, this.prefWd, WITHDRAWAL_DESCS );
			combineLists( this.depositDescs, this.prefDep, DEPOSIT_DESCS );
			combineLists( adjustmentDescs, prefAdj, ADJUSTMENT_DESCS );
		}
		
		/// <summary>
		/// Example: pref Rent, Coffee with canned ATM, Coffee, Gas gives "", Rent, Coffee, ATM,
		/// Gas. The empty entry stays first, and a canned entry that is already preferred is not
		/// repeated. Matching is by string equality, so it is case-sensitive.
		/// </summary>
		private static ArrayList combineLists(ArrayList outlist, ArrayList pref, string[] canned ) {
			outlist.Clear();
			
			outlist.Add( string.Empty );
			outlist.AddRange( pref );
			for ( int i = 0; i < canned.Length; ++i ) {
				string item = canned[i];
				if ( !pref.Contains(item) ) {
					outlist.Add(item);
				}
			}
			return outlist;
		}
		#endregion
		
		public ArrayList GetDescriptions( int type ) {
			switch ( type ) {
				case QuickDescriptions.WITHDRAWAL:
					return withdrawalDescs;
				case QuickDescriptions.DEPOSIT:
					return depositDescs;
				case QuickDescriptions.ADJUSTMENT:
					return adjustmentDescs;
			}
            // UH OH
			return null;
		}
		/// <summary>
		/// Remove then Insert(0) moves a repeated description to the front with no duplicate.
		/// Example: a full list of 30 plus a new entry reaches 31, and the last, least recent entry
		/// is dropped. Nothing is written to disk until SaveDescriptions.
		/// </summary>
		public void AddDescription( int type, string desc ) {
			ArrayList pref;
			string[] cannedPool;
			ArrayList poolList;
			switch ( type ) {
				case QuickDescriptions.WITHDRAWAL:
					pref = prefWd;
					cannedPool = WITHDRAWAL_DESCS;
					poolList = withdrawalDescs;
					break;
				case QuickDescriptions.DEPOSIT:
					pref = prefDep;
					cannedPool = DEPOSIT_DESCS;
					poolList = depositDescs;
					break;
				case QuickDescriptions.ADJUSTMENT:
					pref = prefAdj;
					cannedPool = ADJUSTMENT_DESCS;
					poolList = adjustmentDescs;
					break;
				default:// huh??
					return;
			}
			
			pref.Remove(desc);
			pref.Insert(0, desc);
			
			if ( pref.Count > PREF_LIM ) {
				pref.RemoveAt( pref.Count - 1 );
			}
			
			combineLists( poolList, pref, cannedPool );
		}
		/// <summary>
		/// Overwrites the file with the three preferred lists and the marker lines that
		/// LoadDescriptions expects; any failure is swallowed, so the caller gets no error.
		/// </summary>
		public void SaveDescriptions() {
			try {
                StreamWriter sw = new StreamWriter(this.filename);
                writeList( sw, prefWd );
                sw.WriteLine("=====");
                writeList( sw, prefDep );
                sw.WriteLine("-----");
                writeList( sw, prefAdj );
                sw.Close();
            } catch( Exception ) {
                // eh, skip it for now...
            }
		}
		private static void writeList( StreamWriter sw, ArrayList pref ) {
			for ( int i = 0; i < pref.Count; ++i ) {
				sw.WriteLine(pref[i]);
			}
		}
		#endregion
		
		#region -=Embedded Members=-
		/// <summary>
		/// Canned entries follow the preferred ones in this array order.
		/// </summary>
		private static string[] WITHDRAWAL_DESCS =  {
			"ATM",
			"Accountant",
			"Advertising",
			"Airfare",
			"Ammunition",
			"Antiques",
			"Appliances",
			"Auto Maintenance",
			"Auto Repair",
			"Bakery",
			"Bar Tab",
			"Barber",
			"Boat",
			"Books",
			"Bribe",
			"Building Supplies",
			"Bus Tickets",
			"Butcher",
			"Cable",
			"Car Insurance",
			"Carpet Cleaning",
			"Casino",
			"Cell Phone",
			"Charity",
			"Check",
			"Classified Ad",
			"Cleaning Supplies",
			"Clothes",
			"Coffee",
			"Computer",
			"Concessions",
			"Convenience Store",
			"Copies",
			"Credit Card",
			"Day Care",
			"Deductible",
			"Dentist",
			"Dinner",
			"Donation",
			"Down Payment",
			"Drinks",
			"Dry Cleaning",
			"Electricity",
			"Electronics",
			"Entertainment",
			"Fee",
			"Ferry",
			"Fine",
			"Flowers",
			"Food",
			"Fuel",
			"Gambling",
			"Gaming",
			"Garbage",
			"Gas",
			"Gift",
			"Groceries",
			"Gym",
			"Haircut",
			"Hardware",
			"Health",
			"Health Care",
			"Health Insurance",
			"Home Improvement",
			"Homeowner's Insurance",
			"Hospital Bill",
			"Hotel",
			"Housekeeping",
			"Housewares",
			"Ice Cream",
			"IOU",
			"Insurance",
			"Internet Service",
			"Jewelry",
			"Late Fee",
			"Laundry",
			"Lawn Care",
			"Legal",
			"Lessons",
			"License",
			"Life Insurance",
			"Lift Ticket",
			"Limousine",
			"Loan Repayment",
			"Lodging",
			"Long Distance",
			"Lottery",
			"Lumber",
			"Master Card",
			"Martinis",
			"Medical",
			"Membership",
			"Mobile Phone",
			"Mobile Software",
			"Mortgage",
			"Motel",
			"Movie",
			"Music",
			"Novelty",
			"Office Supplies",
			"Oil Change",
			"Online Gaming",
			"Online Purchase",
			"Parking",
			"Permit",
			"Personal Trainer",
			"Pet Care",
			"Pharmacy",
			"Physical Therapy",
			"Pie",
			"Pizza",
			"Pledge",
			"Plumbing",
			"Postal",
			"Power",
			"Purchase",
			"Ransom",
			"Real Estate",
			"Remodel",
			"Rent",
			"Restaurant",
			"Satellite Dish",
			"Savings",
			"Sewer",
			"Shoes",
			"Software",
			"Souvenirs",
			"Sporting Goods",
			"Sports Tickets",
			"Subscription",
			"Subway",
			"Supermarket",
			"Tax",
			"Taxi",
			"Telephone",
			"Theft",
			"Tickets",
			"To Checking",
			"To Savings",
			"Toll",
			"Tools",
			"Towing",
			"Toys",
			"Train Tickets",
			"Transportation",
			"Tuition",
			"Utilities",
			"Vehicle Registration",
			"Veterinary",
			"Video Rental",
			"Vision",
			"Water"
		};
		
		private static string[] DEPOSIT_DESCS = {
			"Advance",
			"Auction",
			"Business Income",
			"Commission",
			"Estate Sale",
			"Fees",
			"For Services",
			"From Checking",
			"From Savings",
			"Grant",
			"Home Equity Loan",
			"Hush Money",
			"IOU",
			"Income",
			"Inheiritance",
			"Interest",
			"Loan",
			"Monthly Savings",
			"Paycheck",
			"Payment",
			"Proceeds from Sale",
			"Refund",
			"Robbery",
			"Royalties",
			"Sale",
			"Savings",
			"Tax Refund",
			"Tips",
			"Transfer",
			"Winnings",
			"Yard Sale"
		};

		private static string[] ADJUSTMENT_DESCS = {
			"Adjustment",
			"Bank Error in Your Favor",
			"Correction",
			"Initial Balance"
		};
		#endregion
	}
}
