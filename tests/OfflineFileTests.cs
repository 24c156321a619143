/*
 * Exercises the offline path, where requests and responses are saved to an XML file and read back
 * through OperationRequestToXML.Read and OperationResponseToXML.Read. Each test reuses one
 * temporary file and overwrites it between steps. The tests check both the values that come back
 * and which exceptions reading or validating raises.
 */
using System;
using System.IO;
using Library;
using License;
using Xunit;

namespace Tests
{
    public class OfflineFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temporary file,
        /// which Dispose removes afterwards.
        /// </summary>
        string _path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(_path);
        }

        [Fact]
        public void RequestFileRoundTrips()
        {
            new ActivationRequest(Codes.Unlimited, "PC") { host = "host" }.SaveAsXML(_path);
            ActivationRequest a = Assert.IsType<ActivationRequest>(OperationRequestToXML.Read(_path));
            Assert.Equal(Codes.Unlimited, a.code.ToString());
            Assert.Equal("PC", a.PC);
            Assert.Equal("host", a.host);

            new ReturnRequest(Codes.Unlimited, "PC").SaveAsXML(_path);
            Assert.IsType<ReturnRequest>(OperationRequestToXML.Read(_path));
            new LockRequest(Codes.Unlimited, "PC").SaveAsXML(_path);
            // A saved LockRequest does not come back as a lock: reading it yields NullRequest.
            Assert.IsType<NullRequest>(OperationRequestToXML.Read(_path));
            new ReturnRequest(Codes.Unlimited).SaveAsXML(_path);
            // Without a PC, the saved return request is refused when it is read.
            Assert.Throws<InvalidOfflineOperationFile>(() => OperationRequestToXML.Read(_path));
        }

        [Fact]
        public void ResponseFileRoundTripsAndValidates()
        {
            // A first activation twenty-nine days ago keeps a thirty-day code inside its period;
            // moving it to thirty-one days ago below makes validation throw LicenseExpiredError.
            new ActivationResponse { FirstActivation = DateTime.Now.AddDays(-29) }.SaveAsXML(new ActivationRequest(Codes.ThirtyDays, "PC"), _path);
            ActivationResponse read = Assert.IsType<ActivationResponse>(OperationResponseToXML.Read(_path));
            // The file carries the MD5 of the code rather than the code itself, and a return
            // response likewise carries the MD5 of the PC.
            Assert.Equal(UI_MD5.GetMD5(Codes.ThirtyDays), read.code);
            read.ValidateTheCode(Codes.ThirtyDays);
            read.ValidatePCID("PC");
            Assert.Throws<IncompatibleCodeError>(() => read.ValidateTheCode(Codes.Unlimited));
            Assert.Throws<IncompatiblePCIDError>(() => read.ValidatePCID("other"));

            read.FirstActivation = DateTime.Now.AddDays(-31);
            Assert.Throws<LicenseExpiredError>(() => read.ValidateTheCode(Codes.ThirtyDays));

            new ReturnResponse().SaveAsXML(new ReturnRequest(Codes.Unlimited, "PC"), _path);
            Assert.Equal(UI_MD5.GetMD5("PC"), Assert.IsType<ReturnResponse>(OperationResponseToXML.Read(_path)).PCID);
        }

        [Fact]
        public void ChangedOrWrongResponseFilesAreRefused()
        {
            new ActivationResponse { FirstActivation = new DateTime(2026, 1, 2) }.SaveAsXML(new ActivationRequest(Codes.Unlimited, "PC"), _path);
            // Changing only the date in the saved text makes reading throw
            // CorruptedOfflineOperationFile rather than return the edited date.
            File.WriteAllText(_path, File.ReadAllText(_path).Replace("2026-01-02", "2036-01-02"));
            Assert.Throws<CorruptedOfflineOperationFile>(() => OperationResponseToXML.Read(_path));

            new ErrorResponse(new CodeHasBeedLocked()).SaveAsXML(new ReturnRequest(Codes.Unlimited, "PC"), _path);
            // An error response rethrows its stored exception when it is read.
            Assert.Throws<CodeHasBeedLocked>(() => OperationResponseToXML.Read(_path));

            new LockResponse().SaveAsXML(new LockRequest(Codes.Unlimited, "PC"), _path);
            Assert.Throws<NullResponseError>(() => OperationResponseToXML.Read(_path));

            File.WriteAllText(_path, "<Response><val>Return;</val></Response>");
            Assert.Throws<InvalidOfflineOperationFile>(() => OperationResponseToXML.Read(_path));
        }
    }
}
