using License;
using System.Net.Sockets;
using System.IO;
using UserPC;

namespace Client
{
	/// <summary>
	/// Klient do blokowania kodów licencyjnych
	/// </summary>
	public class ClientLock : Client
	{
		/// <summary>
		/// Inicjalizuje nowe wystąpienie klasy <see cref="Client.ClientLock">ClientLock</see>.
		/// </summary>
		public ClientLock ()
		{
		}
		
		/// <summary>
		/// Uruchamia dany klient.
		/// </summary>
		/// <param name="cr">Żądanie odczytania informacji o kodzie licencyjnym z serwera.</param>
		public LockResponse Run(CheckRequest cr){
			// The state is checked first over a separate connection. Its errors are returned, not
			// thrown.
			ClientCheck cc = new ClientCheck ();
			CheckResponse chr = cc.Run (cr);
			if (chr.es != null) {
				LockResponse lr = new LockResponse();
				lr.es=chr.es;
				return lr;
			}

			// Only Activated or Updated codes can be locked. Any other state gets
			// ReturnNotActiveCode.
			if (chr._state == DBStates.Activated || chr._state == DBStates.Updated) {
				try {
					connect ();
					// The lock names the code together with this computer's PCID.
					LockRequest ar = new LockRequest (cr.code.ToString (), new PCID ().ToString ());
					LockResponse res = lockTheCode (ar);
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
				return new LockResponse();
			} else {
				LockResponse lr = new LockResponse ();
				lr.es = new ReturnNotActiveCode ();
				return lr;
			}
		}

		/// <summary>
		/// Wysyła żądanie zablokowania kodu licencyjnego.
		/// </summary>
		/// <param name="ar">
		/// Żądanie zlokowania dostępu do kodu licencyjnego.
		/// </param>
		private LockResponse lockTheCode(LockRequest ar){
			// A reply of another type is reported as DBOperationError, even if it carried its own
			// error.
			BinaryWriter writter = new BinaryWriter (_connection.GetStream ());
			
			writter.Write(ar.ToString());
			
			try{
				BinaryReader reader = new BinaryReader (_connection.GetStream ());
				string s = reader.ReadString();
				OperationResponse res = OperationResponseFactory.Create(s);
				if(res is LockResponse )
					return (LockResponse )res; 
				else {
					LockResponse lr = new LockResponse();
					lr.es=new DBOperationError();
					return lr;
				}
			} catch (System.IO.IOException){
				throw new ConnectionHaveBeenBroken();
			} 
		}
	}
}
