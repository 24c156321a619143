using System;
using License;
using System.Net.Sockets;
using System.IO;

namespace Client
{
	/// <summary>
	/// Klient do weryfikacji kodów licencyjnych oraz uzyskania ich podstawowych informacji.
	/// </summary>
	public class ClientCheck : Client
	{
		/// <summary>
		/// Inicjalizuje nowe wystąpienie klasy <see cref="Client.ClientCheck">ClientCheck</see>.
		/// </summary>
		public ClientCheck ()
		{
		}
		
		/// <summary>
		/// Uruchamia dany klient.
		/// </summary>
		/// <param name="cr">Żądanie odczytania informacji o kodzie licencyjnym z serwera.</param>
		public CheckResponse Run(CheckRequest cr){
			// Socket failures come back as a response carrying the error, not as an exception.
			// Stream failures in askForState still throw ConnectionHaveBeenBroken.
			try{
				connect();
				return askForState(cr);
			} catch(SocketException se) {
				CheckResponse r = new CheckResponse();
				switch(se.SocketErrorCode){
				case SocketError.ConnectionRefused:
					r.es=new ConectionError();
					break;
				case SocketError.TimedOut:
					r.es=new ConectionTimeOutError();
					break;
				default:
					r.es=new Exception("ConectionError: "+se.ErrorCode.ToString());
					break;
				}
				return r;
			} finally {
				// Closes the socket after both an answer and a failure.
				disconnect();
			}
		}
		
		/// <summary>
		/// Wysyła żądanie o informacje na tematy kodu licencyjnego i zgłasza jego niepoprawność.
		/// </summary>
		/// <param name="ar">
		/// Żądanie o informacje na temat kodu licencyjnego.
		/// </param>
		private CheckResponse askForState(CheckRequest ar){
			// One length-prefixed string is sent each way over the same stream.
			BinaryWriter writter = new BinaryWriter (_connection.GetStream ());

			writter.Write(ar.ToString());
			
			try{
				BinaryReader reader = new BinaryReader (_connection.GetStream ());
				string s = reader.ReadString();
				OperationResponse res = OperationResponseFactory.Create(s);
				if(res is CheckResponse )
					return (CheckResponse )res; 
				else {
					CheckResponse checkres = new CheckResponse();
					// A reply of another type is kept only for its error, which may be null.
					checkres.es=res.es;
					return checkres;
				}
			} catch (System.IO.EndOfStreamException){
				throw new ConnectionHaveBeenBroken();
			} catch (System.IO.IOException){
				throw new ConnectionHaveBeenBroken();
			}
		}
	}
}
