namespace Client
{
	/// <summary>
	/// Konfiguracja serwera licencyjnego
	/// </summary>
	public class SerwerConfiguaration
	{
		/// <summary>
		/// The port number
		/// </summary>
		public int Port{get;set;}

		/// <summary>
		/// The ip
		/// </summary>
		public string Ip{get;set;}
	}

	/// <summary>
	/// Testowa konfiguracja serwera licencyjnego
	/// </summary>
	public class TestServer : SerwerConfiguaration
	{
		/// <summary>
		/// Konfiguracja testowa oparta o <see cref="Client.TestServer">TestServer</see>
		/// </summary>
		public TestServer ()
		{
			// Loopback, selected when LICENSE_TEST_SERVER is set. It uses the same port as
			// production, so only the address differs.
			Ip = "127.0.0.1";
			Port = 11024;
		}
	}

	/// <summary>
	/// Produkcyjny serwer licencyjny
	/// </summary>
	public class SzansaServer : SerwerConfiguaration
	{
		/// <summary>
		/// Konfiguracja oparta o <see cref="Client.SzansaServer">SzansaServer</see>
		/// </summary>
		public SzansaServer ()
		{
			// Used by every client unless LICENSE_TEST_SERVER is set.
			Ip = "203.0.113.10";
			Port = 11024;
		}
	}
}
