using System;
using System.Collections;
using System.Windows.Forms;

namespace Bankarama {
    /// <summary>
    /// Summary description for MatchComboBox.
    /// </summary>
    public class MatchComboBox : ComboBox {
		#region -=Class Members=-
		/// <summary>
		/// Items still matching every key pressed so far; matchAt is how many characters of each
		/// item have been matched, and skipped holds the unmatched spaces passed over in each.
		/// </summary>
		protected ArrayList matchingItems;
		protected int matchAt = 0;
		protected Hashtable skipped = new Hashtable();
		#endregion

		public MatchComboBox() {
            this.GotFocus += new EventHandler(MatchComboBox_GotFocus);
			this.KeyUp += new KeyEventHandler( MatchComboBox_KeyUp );
			this.KeyPress += new KeyPressEventHandler( MatchComboBox_KeyPress );
			matchingItems = new ArrayList( Items );
		}
		
		#region -=Control event-driven=-
        /// <summary>
        /// Rebuilds the candidates on focus, since Items may have changed while the control was not
        /// focused, and matching starts again from the first character.
        /// </summary>
        protected void MatchComboBox_GotFocus(object sender, EventArgs e) {
            matchingItems = new ArrayList(Items);
            matchAt = 0;
            skipped.Clear();
        }
		protected void MatchComboBox_KeyUp(object sender, KeyEventArgs e) {
			this.AddKey( e.KeyData );
		}
        /// <summary>
        /// Escape or Backspace clears a match in progress; with nothing typed the key passes on to
        /// the form.
        /// </summary>
        private void MatchComboBox_KeyPress( object sender, KeyPressEventArgs e ) {
			if ( e.KeyChar == '\u001b' || e.KeyChar == '\b' ) {
                if ( matchAt > 0 ) {
                    ResetMatching();
                    e.Handled = true;
                }
			}
		}
		#endregion
        
		#region -=Helper methods=-
		/// <summary>
		/// Tests whether character 'at' of s, upper-cased, is any of matchchars. Spaces that don't
		/// match are skipped, so with "2ABC", "Bar Tab" at 3 skips the space and compares 'T'.
		/// </summary>
		protected static bool IsMatch( string s, char[] matchchars, int at ) {
			char outval;
			try {
				// Trying to extract the character at matchat
				char[] chars = s.Substring( at, 1 ).ToCharArray();
				outval = char.ToUpper( chars[0] );
				
				// Check against each key pressed so far
				for ( int i = 0, j = matchchars.Length; i < j; i++ )
					if ( matchchars[i].Equals( outval ) )
						return true;
            } catch ( Exception ) {
                // We're trying to read past the end of the list, so it doesn't match
                return false;
			}
			// If no match and char at pos N is a space, try N + 1
			if ( outval.Equals(' ') )
				return IsMatch( s, matchchars, at + 1 );
			return false;
		}
        protected void ResetMatching() {
            this.SelectedIndex = ( Items.Count > 0 ) ? 0 : -1;
			matchingItems = new ArrayList( Items );
			matchAt = 0;
			skipped.Clear();
        }
		/// <summary>
		/// Narrows the list by one phone key. The key "2" matches '2', 'A', 'B' or 'C' at position
		/// matchAt, so "22" finds "ATM" and "Accountant" among others.
		/// </summary>
		protected void AddKey( Keys key ) {
            int max, i;
            ArrayList outlist;
            
			string newChar = "";
			
			switch (key) {
			case System.Windows.Forms.Keys.D0:	newChar = "0";						break;
			case System.Windows.Forms.Keys.F8:	newChar = "*";						break;
			// The trailing space lets # match a space in the item.
			case System.Windows.Forms.Keys.F9:	newChar = "# ";						break;
			case System.Windows.Forms.Keys.D1:	newChar = "1";						break;
			case System.Windows.Forms.Keys.D2:	newChar = "2ABC";					break;
			case System.Windows.Forms.Keys.D3:	newChar = "3DEF";					break;
			case System.Windows.Forms.Keys.D4:	newChar = "4GHI";					break;
			case System.Windows.Forms.Keys.D5:	newChar = "5JKL";					break;
			case System.Windows.Forms.Keys.D6:	newChar = "6MNO";					break;
			case System.Windows.Forms.Keys.D7:	newChar = "7PQRS";					break;
			case System.Windows.Forms.Keys.D8:	newChar = "8TUV";					break;
			case System.Windows.Forms.Keys.D9:	newChar = "9WXYZ";					break;
			case System.Windows.Forms.Keys.A:	newChar = "A";						break;
			case System.Windows.Forms.Keys.B:	newChar = "B";						break;
			case System.Windows.Forms.Keys.C:	newChar = "C";						break;
			case System.Windows.Forms.Keys.D:	newChar = "D";						break;
			case System.Windows.Forms.Keys.E:	newChar = "E";						break;
			case System.Windows.Forms.Keys.F:	newChar = "F";						break;
			case System.Windows.Forms.Keys.G:	newChar = "G";						break;
			case System.Windows.Forms.Keys.H:	newChar = "H";						break;
			case System.Windows.Forms.Keys.I:	newChar = "I";						break;
			case System.Windows.Forms.Keys.J:	newChar = "J";						break;
			case System.Windows.Forms.Keys.K:	newChar = "K";						break;
			case System.Windows.Forms.Keys.L:	newChar = "L";						break;
			case System.Windows.Forms.Keys.M:	newChar = "M";						break;
			case System.Windows.Forms.Keys.N:	newChar = "N";						break;
			case System.Windows.Forms.Keys.O:	newChar = "O";						break;
			case System.Windows.Forms.Keys.P:	newChar = "P";						break;
			case System.Windows.Forms.Keys.Q:	newChar = "Q";						break;
			case System.Windows.Forms.Keys.R:	newChar = "R";						break;
			case System.Windows.Forms.Keys.S:	newChar = "S";						break;
			case System.Windows.Forms.Keys.T:	newChar = "T";						break;
			case System.Windows.Forms.Keys.U:	newChar = "U";						break;
			case System.Windows.Forms.Keys.V:	newChar = "V";						break;
			case System.Windows.Forms.Keys.W:	newChar = "W";						break;
			case System.Windows.Forms.Keys.X:	newChar = "X";						break;
			case System.Windows.Forms.Keys.Y:	newChar = "Y";						break;
			case System.Windows.Forms.Keys.Z:	newChar = "Z";						break;
			// Any other key leaves the match state as it is.
			default:							return;
			}
			
			max = matchingItems.Count;
			
			// Force a copy of the list
			outlist = new ArrayList( max );
			for ( i = 0; i < max; i++ ) {
				string item = (string)matchingItems[i];
				int at = matchAt;
				if ( item != null && skipped.Contains( item ) )
					at += (int)skipped[item];
                if ( item != null && IsMatch( item, newChar.ToCharArray(), at ) ) {
					outlist.Add( item );
					// A space that IsMatch passed over is counted, so this item's next key is
					// compared after the character this one matched.
					while ( newChar.IndexOf( char.ToUpper( item[at] ) ) < 0 )
						skipped[item] = ++at - matchAt;
				}
			}
            // When a key matches nothing, matching starts over from the full list instead of
            // leaving an empty selection.
            if ( outlist.Count > 0 ) {
				this.SelectedItem = outlist[0];
                matchingItems = outlist;
                ++ matchAt;
            } else { // Reset counters
                ResetMatching();
            }
		}
		#endregion
	}
}
