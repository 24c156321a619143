/*
 * Base class holding the chosen license server and the TCP connection its subclasses open and
 * close.
 */
using System;
using System.Net.Sockets;

namespace Client
{
	public class Client
	{
		private SerwerConfiguaration _cfg;
		protected TcpClient _connection;


		protected Client ()
		{
			// Any value of LICENSE_TEST_SERVER selects the local test server.
			if(_cfg==null && Environment.GetEnvironmentVariable("LICENSE_TEST_SERVER")!=null)
				_cfg=new TestServer();
			if(_cfg==null)
				_cfg=new SzansaServer();
			
		}

		protected void connect(){
			_connection = new TcpClient(_cfg.Ip, _cfg.Port);
			
		}

		protected void disconnect(){
			if (_connection != null)
				_connection.Close();
		}
	}
}
