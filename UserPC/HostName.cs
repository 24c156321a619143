/*
 * Gives this machine's host name as text, as DNS resolution reports it.
 */
using System.Net;

namespace UserPC
{
    public class HostName
    {
        public override string ToString()
        {
            return Dns.GetHostName();
        }
    }
}
