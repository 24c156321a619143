/*
 * Converts between integers and hexadecimal text.
 */
using System;
using System.Globalization;

namespace Library
{
    public class UIMath
    {
        public static string DecToHex(int dec, int digits)
        {
            // "X" plus digits pads with zeros to at least that width: 255 with 4 gives 00FF.
            String constFormat = "X" + digits.ToString();
            var hex = dec.ToString(constFormat);
            return hex;
        }
        public static Int64 HexToDec(String hexval)
        {
            return Int64.Parse(hexval, NumberStyles.HexNumber);
        }
    }
}
