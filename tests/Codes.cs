using License;

namespace Tests
{
    static class Codes
    {
        /// <summary>
        /// Joins the parts with the check part that the project's own HashPartCalculator gives.
        /// </summary>
        public static string Make(string seed, string time, string lic)
        {
            string body = seed + Code.SEPARATOR + time + Code.SEPARATOR + lic;
            return body + Code.SEPARATOR + new HashPartCalculator(body).GetHash();
        }

        public static string Unlimited { get { return Make("1A2B", "1ABC", "KL20P"); } }

        // "A01E": a time-boxed code of 0x01E = 30 days.
        public static string ThirtyDays { get { return Make("1A2B", "A01E", "CL21"); } }
    }
}
