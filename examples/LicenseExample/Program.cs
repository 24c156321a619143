/*
 * Runs one licence call from the command line. It prints what the code decodes to, then sends the
 * code with this PC's machine name to the call named by the first argument, and maps the reply to
 * an exit code: 2 for bad usage, 1 for an error reply, and 0 for any other reply.
 */
using System;
using Client;
using License;
using UserPC;

namespace LicenseExample
{
    /// <summary>
    /// The caller of the licence libraries: reads a code, then checks, activates, locks or returns
    /// it on the licence server that the client's setting names.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: LicenseExample.exe check|activate|lock|return CODE");
                return 2;
            }
            // A missing second argument is sent as an empty code rather than stopping the run.
            string code = args.Length > 1 ? args[1] : "";
            CodeExploded exploded = new CodeExploded(code);
            Console.WriteLine("valid: " + exploded.IsValid());
            try
            {
                Apka app = exploded.GetApp();
                Console.WriteLine("application: " + app.GetApp() + " " + app.GetVersion() + " " + app.GetModule());
                Console.WriteLine("licence type: " + exploded.GetLicType().GetType().Name);
                TimeLicComponent time = exploded.GetTime();
                // Only a TimeBoxedLic has a period; any other time component prints as unlimited.
                Console.WriteLine("time: " + (time is TimeBoxedLic ? ((TimeBoxedLic)time).getLicensePeriod().Days + " days" : "unlimited"));
            }
            catch (Exception)
            {
                // A code that cannot be decoded is still sent to the server below.
                Console.WriteLine("the code cannot be read");
            }

            CheckRequest request = new CheckRequest(code, new PCID().ToString());
            OperationResponse response;
            try
            {
                switch (args[0])
                {
                    case "check": response = new ClientCheck().Run(request); break;
                    case "activate": response = new ClientActivate().Run(request); break;
                    case "lock": response = new ClientLock().Run(request); break;
                    case "return": response = new ClientReturn().Run(request); break;
                    default: Console.WriteLine("unknown call: " + args[0]); return 2;
                }
            }
            catch (Exception e)
            {
                // A call that throws is wrapped in an ErrorResponse and goes through the same
                // checks as a returned reply.
                response = new ErrorResponse(e);
            }
            // An error reply ends with exit code 1 before the reply's type is checked.
            if (response.es != null)
            {
                Console.WriteLine("error: " + response.es.GetType());
                return 1;
            }
            if (response is CheckResponse)
            {
                Console.WriteLine("state: " + ((CheckResponse)response)._state);
                return 0;
            }
            Console.WriteLine("reply: " + response);
            return 0;
        }
    }
}
