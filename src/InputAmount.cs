/*
 * Holds an amount typed digit by digit, cash-register style. Each digit shifts the value left and
 * enters at the cents, and backspace drops the last cent digit, with a cap at 9999999.99.
 */
using System;
using System.Windows.Forms;

namespace Bankarama
{
	/// <summary>
	/// Keyboard-driven input for a monetary amount
	/// </summary>
	public class InputAmount 
	{
		protected decimal amount;
		static protected decimal INPUT_LIMIT = 9999999.99m;

		public InputAmount(decimal _amount)
		{
			amount = _amount;
		}

		/*
		 * Accessors
		 */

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

		/*
		 * Entry handling
		 */
		public bool HandleKeyPress(KeyPressEventArgs e)
		{
			// Map Tilt keys to digits

			char keyChar = e.KeyChar;
			switch (keyChar)
			{
				case 'W':
				case 'w':
					keyChar = '1';
					break;
				case 'E':
				case 'e':
					keyChar = '2';
					break;
				default:
					break;
			}

			// Process a digit
			if ('0' <= keyChar && keyChar <= '9') 
			{
				int digit = (int)Char.GetNumericValue(keyChar);
				AddDigit(digit);
				return e.Handled = true;
			}

			// Process a backspace
			if (e.KeyChar == '\x1B' || e.KeyChar == '\b')
			{
				// Escape acts like backspace. At zero neither key is handled, so the method
				// returns false and the key is left for the form.
				if (Amount != 0)
				{
					Backspace();
					return e.Handled = true;
				}
			}

			return false;
		}

		public void AddDigit(int digit)
		{
			// Example: 12.34 with digit 5 gives 123.40 + 0.05 = 123.45; a digit that would pass
			// the limit is dropped.
			decimal newAmount = 10m * amount + digit / 100m;

			if (newAmount <= INPUT_LIMIT) 
			{
				amount = newAmount;
			}
		}

		public void Backspace()
		{
			// Example: 123.45 / 10 = 12.345, truncated to 1234 cents, giving 12.34.
			decimal newAmount = amount / 10m;
			int trunc = (int)(newAmount * 100m);
			amount = trunc / 100.0m;
		}

		public void Reset()
		{
			amount = 0.0m;
		}

		/*
		 * Display
		 */

		override public string ToString()
		{
			return amount.ToString("N");
		}
	}
}
