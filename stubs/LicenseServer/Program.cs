// A stand-in for the licence server, which is another program with its own database and is not
// here. It always refuses: every request gets an error reply, and no code is ever answered as
// free, active, activated, locked or returned.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Client;
using License;

namespace LicenseServer
{
    static class Program
    {
        /// <summary>
        /// Listens where TestServer points the client, and serves one request per connection.
        /// </summary>
        static void Main()
        {
            TestServer cfg = new TestServer();
            TcpListener listener = new TcpListener(IPAddress.Parse(cfg.Ip), cfg.Port);
            listener.Start();
            Console.WriteLine("Licence server stand-in on " + cfg.Ip + ":" + cfg.Port + ": it refuses every request.");
            while (true)
            {
                using (TcpClient connection = listener.AcceptTcpClient())
                {
                    try
                    {
                        NetworkStream stream = connection.GetStream();
                        string request = new BinaryReader(stream).ReadString();
                        string reply = new ErrorResponse(Refusal(request)).ToString();
                        new BinaryWriter(stream).Write(reply);
                        Console.WriteLine(request + " -> " + reply);
                    }
                    catch (IOException) { }
                }
            }
        }

        /// <summary>
        /// Its code database is empty, so even a valid code is unknown.
        /// </summary>
        static ActivationError Refusal(string text)
        {
            OperationRequest request = OperationRequestFactory.Create(text);
            if (request is NullRequest) return new UnhandeledRequest();
            try
            {
                new CodeExploded(request.code).Validate();
            }
            catch (EmptyCodeError e) { return e; }
            catch (Exception) { return new InvalidCodeError(); }
            return new CodeUnknownError();
        }
    }
}
