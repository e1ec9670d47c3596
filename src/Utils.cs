/*
 * Splits a magnetic-stripe card string into number, MM/YY expiry and name, for track 1
 * (caret-separated) or track 2 (equals-separated) layouts.
 */
using MobileAppManager.Models;
using Newtonsoft.Json;

namespace MobileAppManager
{
    public class Utils
    {
    
        /// <summary>
        /// Splits a "LAST/FIRST" value and returns (first, last), trimmed; a value without a slash
        /// throws IndexOutOfRangeException.
        /// </summary>
        static (string, string) FormatName(string name)
        {
            string[] s = name.Split('/');
            return ( s[1].Trim(), s[0].Trim());
        }
    
        public static (string cardnumber, string expirydate, string firstname, string lastname) ParseCreditCard(string cardstr)
        {
            bool isIso = false;
            // A string with both "^" and "=" takes the caret branch; with neither, all four
            // results stay empty strings.
            bool isAba = cardstr.Contains("^");
            isIso = cardstr.Contains("=");

            var custName = ("", "");
            string cardNumber = "";
            string expiryDate = "";
            if (isAba)
            {
                 //%B<cardnumber>^LAST/FIRST            ^YYMM...?
                string[] creditcard = cardstr.Split('^');
                custName = FormatName(creditcard[1]);
                cardNumber = creditcard[0].Replace("%B", "");
                // YYMM -> MM/YY
                expiryDate = creditcard[2].Substring(2, 2) + "/" + creditcard[2].Substring(0, 2);
            }
            else  if (isIso)
            {
               // YYMM -> MM/YY
                //;<cardnumber>=YYMM...?
                string[] creditcard = cardstr.Split('=');
                // Keeps the text after the first ";", or all of it when there is none, since
                // IndexOf then returns -1.
                cardNumber = creditcard[0].Substring(creditcard[0].IndexOf(";") + 1);
                // As in the caret branch, a field starting "3104" gives "04/31".
                expiryDate = creditcard[1].Substring(2, 2) + "/" + creditcard[1].Substring(0, 2);
    
            }
            return (cardNumber,   expiryDate,   custName.Item1,   custName.Item2);
        }
    }
}
