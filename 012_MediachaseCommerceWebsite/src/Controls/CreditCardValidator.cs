#region

using System;
using System.Web.UI.WebControls;
using System.Web.UI;

#endregion

namespace Mediachase.Commerce.Website.Controls
{
	/// <summary>
	/// This class validates that a credit card # is valid.  It uses the Mod10 algorithm
	/// </summary>
	public class CreditCardValidator : BaseValidator
	{
		/// <summary>
		/// Validates a credit card by using the LUHN algorithm (Mod10)
		/// http://en.wikipedia.org/wiki/Luhn_formula
		/// </summary>
		/// <returns><b>true</b> if the credit card is valid, <b>false</b> if it is not.</returns>
		protected override bool EvaluateIsValid()
		{
			//get the CC number
			String input = GetControlValidationValue(ControlToValidate);

			//for the LUHN algorithm, we need to track if the number is
			// in an even position that needs special handling
			int fItem = 1;
			int sTotal = 0;
			int sDoubleTotal = 0;
			String tensDigit, onesDigit;

			char[] digits = input.ToCharArray();

			// Walk from the rightmost digit so the check digit always lands in the undoubled
			// position, whatever the length.
			for (int i = digits.Length - 1; i >= 0; i--)
			{
				char c = digits[i];
				// ensure that each character is a digit
				int check = 0;
				bool isNumeric = Int32.TryParse(c.ToString(), out check);
				if (!isNumeric)
				{
					// Spaces or dashes between digit groups also reject the number.
					return false;
				}
				else
				{
					if (fItem == 1)
					{
						sTotal = sTotal + check;
						fItem = 0;
					}
					else
					{
						//multiple the character by 2
						if ((check + check) >= 10)
						{
							// A doubled digit is at most 18, so splitting its two characters sums
							// its digits, e.g. 7 doubles to 14, giving 1 + 4 = 5.
							tensDigit = (check + check).ToString().Substring(0, 1);
							onesDigit = (check + check).ToString().Substring(1, 1);
							sDoubleTotal = sDoubleTotal + Convert.ToInt32(tensDigit) + Convert.ToInt32(onesDigit);
						}
						else
						{
							sDoubleTotal = sDoubleTotal + (check+check);
						}
						fItem = 1;
					}
				}
			}

			// Empty input skips the loop, leaving a total of 0, which passes.
			bool isValid = false;

			// Mod 10 result must be 0 to be valid
			if ((sTotal + sDoubleTotal) % 10 == 0)
			{
				isValid = true;
			}
			else
			{
				isValid = false;
			}

			return isValid;
		}
	}
}
