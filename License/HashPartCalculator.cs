/*
 * Derives a four-digit check value from three hash parts: a seed, a time part and a license part.
 * The parts come either from GetHash of items in a list or from a code string split on
 * Code.SEPARATOR, and GetHash combines them arithmetically, optionally logging each intermediate
 * value.
 */
using System;
using System.Collections;
using Library;

namespace License {

    public class HashPartCalculator : AppComponent {
        private string seed, time_hash = null, lic_hash = null;
        /// <summary>
        /// Optional; when set, GetHash prints each intermediate value.
        /// </summary>
        public Logger _log;

        /// <summary>
        /// Reads item 0 as the seed, item 2 as the time part and every item from 4 onward as the
        /// license part, concatenated in order; items 1 and 3 are skipped.
        /// </summary>
        public HashPartCalculator(ArrayList subcalculators) {
            seed = (subcalculators[0] as AppComponent).GetHash();
            time_hash = (subcalculators[2] as AppComponent).GetHash();
            for (int i = 4; i < subcalculators.Count; i++) lic_hash += (subcalculators[i] as AppComponent).GetHash();
        }

        /// <summary>
        /// Takes the first three separated parts in order; with fewer than three, the fields keep
        /// their initial values.
        /// </summary>
        public HashPartCalculator(string code) {
            string[] parts = code.Split(Code.SEPARATOR.ToCharArray());
            if (parts.Length >= 3) {
                seed = parts[0];
                time_hash = parts[1];
                lic_hash = parts[2];
            }
        }

        public override string GetHash() {
            // Seed and time part are joined and read as one hexadecimal number, e.g. "FF" and "FF"
            // give 65535.
            Int64 timehashdec = Convert.ToInt64(seed + time_hash, 16);
            if (lic_hash.Length < 3) return "";
            // The first two characters count by their character codes, not their digit values,
            // while characters 2 and 3 are read as a decimal number.
            int n1 = lic_hash[0];
            int n2 = lic_hash[1];
            int n3 = Convert.ToInt32(lic_hash.Substring(2, 2));
            // For license part "DL05" this gives 5 + 76*100 + 68*10000 = 687605.
            double lichash = n3 + n2 * 100 + n1 * 10000;
            double Outdbl = (timehashdec / lichash);
            // Keeps the first four decimals of the quotient: 65535 / 687605 = 0.09530..., so
            // recalc is 953 and OutVal is "0953".
            double dec = Outdbl - Math.Floor(Outdbl);
            double recalc = Math.Floor(dec * 10000);
            string OutVal = string.Format("{0:0000}", recalc);

            if (_log != null) {
                _log.Print("timehashdec: " + timehashdec.ToString());
                _log.Print("lichash: " + lichash.ToString());
                _log.Print("Outdbl: " + Outdbl.ToString());
                _log.Print("dec: " + dec.ToString());
                _log.Print("recalc: " + recalc.ToString());
                _log.Print("OutVal: " + OutVal);
            }

            return OutVal;
        }
    }
}
