using System;

namespace UserPC
{
    /// <summary>
    /// Identifies this PC by the machine's name, so every call gives the same text.
    /// </summary>
    public class PCID
    {
        public override string ToString()
        {
            return Environment.MachineName;
        }
    }
}
