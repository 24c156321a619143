using License;
using System.Net.Sockets;
using System.IO;
using UserPC;

namespace Client
{
	/// <summary>
	/// Klient do zwolnienia kodu licencyjnego.
	/// </summary>
	public class ClientReturn : Client
	{
		/// <summary>
		/// Inicjalizuje nowe wystąpienie klasy <see cref="Client.ClientReturn">ClientReturn</see>.
		/// </summary>
		public ClientReturn ()
		{
		}

		/// <summary>
		/// Uruchamia dany klient.
		/// </summary>
		/// <param name="cr">Żądanie odczytania informacji o kodzie licencyjnym z serwera.</param>
		public ReturnResponse Run(CheckRequest cr){
			// The state is checked first over a separate connection. Its errors are returned in
			// the response.
			ClientCheck cc = new ClientCheck ();
			CheckResponse chr = cc.Run (cr);
			if (chr.es != null) {
				ReturnResponse res = new ReturnResponse();
				res.es=chr.es;
				return res;
			}
			
			// Only Activated or Updated codes can be returned. Any other state gets
			// ReturnNotActiveCode.
			if (chr._state == DBStates.Activated || chr._state == DBStates.Updated) {
				try {
					connect ();
					// Uses the PC given in the request rather than this machine's PCID.
					ReturnRequest rr = new ReturnRequest (cr.code.ToString (), cr.PC);
					ReturnResponse res =returnTheCode(rr);
					return res;
				} catch (SocketException e){
					if (e.SocketErrorCode == SocketError.ConnectionRefused) {
						throw (new ConectionError ());
					}
				} catch (ActivationError ea) {
					throw ea;
				}
				// Reached only after a socket error other than ConnectionRefused. The response has
				// no error set.
				return new ReturnResponse();
			} else {
				ReturnResponse res = new ReturnResponse ();
				res.es = new ReturnNotActiveCode ();
				return res;
			}
		}

		/// <summary>
		/// Wysyła żądanie zwolnienia kodu licencyjnego.
		/// </summary>
		/// <param name="rr">
		/// Żądanie zwolnienia kodu licencyjnego.
		/// </param>
		private ReturnResponse returnTheCode(ReturnRequest rr){
			// A reply of another type is reported as DBOperationError, even if it carried its own
			// error.
			BinaryWriter writter = new BinaryWriter (_connection.GetStream ());
			
			writter.Write(rr.ToString());
			
			try{
				BinaryReader reader = new BinaryReader (_connection.GetStream ());
				string s = reader.ReadString();
				OperationResponse res = OperationResponseFactory.Create(s);
				if(res is ReturnResponse )
					return (ReturnResponse )res; 
				else {
					ReturnResponse rr2 = new ReturnResponse();
					rr2.es=new DBOperationError();
					return rr2;
				}
			} catch (System.IO.IOException){
				throw new ConnectionHaveBeenBroken();
			} 
		}
	}
}
