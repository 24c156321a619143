/*
 * Returns a random number from 1 to Max-1 as zero-padded uppercase hex; for example, Max 1000
 * gives three digits, so 255 becomes 0FF.
 */
using System;
using Library;

namespace Library
{
    public class Randomize
    {
        public static string calHex(int Max)
        {
            Random rNumber = new Random(); // Random number
            int iNumber = rNumber.Next(1, Max);

            int digits = Convert.ToInt32(Math.Floor(Math.Log10(Max) ));
            String hex = UIMath.DecToHex(iNumber, digits); // hex znak
            return hex;
        }
        
    }
}
