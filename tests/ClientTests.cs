/*
 * Runs each licence client against LicenseServer.exe, which answers every request with an error
 * reply, and checks the error type each client returns. Each test owns its server process inside a
 * using block, and the last test starts none, so a connection error is expected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Client;
using License;
using Xunit;

namespace Tests
{
    public class ClientTests
    {
        static ClientTests()
        {
            // The static constructor sets this before any test builds a client.
            Environment.SetEnvironmentVariable("LICENSE_TEST_SERVER", "1");
        }

        /// <summary>
        /// Starts the licence server's stand-in on TestServer's port, and stops it at the end.
        /// </summary>
        class StandIn : IDisposable
        {
            /// <summary>
            /// The field initializer starts the process, so it is already running when the
            /// constructor polls its port.
            /// </summary>
            Process _process = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServer.exe")) { UseShellExecute = false, RedirectStandardOutput = true });

            public StandIn()
            {
                TestServer cfg = new TestServer();
                // Tries to connect every 100 ms; the exception filter stops catching once i
                // reaches 100, so after about ten seconds of refusals the SocketException escapes
                // the constructor.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        new TcpClient(cfg.Ip, cfg.Port).Close();
                        return;
                    }
                    catch (SocketException) when (i < 100)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            public void Dispose()
            {
                // Waiting for exit frees the listening port before the next test starts another
                // server.
                _process.Kill();
                _process.WaitForExit();
            }
        }

        [Fact]
        public void CheckOfAnUnknownCodeIsRefused()
        {
            using (new StandIn())
            {
                Assert.IsType<CodeUnknownError>(new ClientCheck().Run(new CheckRequest(Codes.Unlimited)).es);
            }
        }

        [Fact]
        public void ActivationOfAnInvalidCodeIsRefused()
        {
            using (new StandIn())
            {
                // The appended digit no longer matches the computed check part, so the server's
                // validation fails and InvalidCodeError comes back.
                Assert.IsType<InvalidCodeError>(new ClientActivate().Run(new CheckRequest(Codes.ThirtyDays + "0", "PC")).es);
            }
        }

        [Fact]
        public void LockOfAnEmptyCodeIsRefused()
        {
            using (new StandIn())
            {
                Assert.IsType<EmptyCodeError>(new ClientLock().Run(new CheckRequest("", "PC")).es);
            }
        }

        [Fact]
        public void ReturnOfAnUnknownCodeIsRefused()
        {
            using (new StandIn())
            {
                Assert.IsType<CodeUnknownError>(new ClientReturn().Run(new CheckRequest(Codes.ThirtyDays, "PC")).es);
            }
        }

        [Fact]
        public void NoServerIsAConnectionError()
        {
            Assert.IsType<ConectionError>(new ClientCheck().Run(new CheckRequest(Codes.Unlimited)).es);
        }
    }
}
