/*
 * Activates a license code in two steps: a ClientCheck round trip first reads the code's state,
 * and only a Free code inside its time period leads to a second connection carrying an
 * ActivationRequest with this PC's id and host name. Check errors and other states come back in
 * the response's es field.
 */
using System;
using License;
using UserPC;
using System.Net.Sockets;
using System.IO;

namespace Client
{
	/// <summary>
	/// Klient do aktywacji kodów licencyjnych
	/// </summary>
	public class ClientActivate : Client
	{
		/// <summary>
		/// Inicjalizuje nowe wystąpienie klasy <see cref="Client.ClientActivate">ClientActivate</see>.
		/// </summary>
		public ClientActivate ()
		{
		}
		
		/// <summary>
		/// Uruchamia dany klient.
		/// </summary>
		/// <param name="cr">Żądanie odczytania informacji o kodzie licencyjnym z serwera.</param>
		public ActivationResponse Run(CheckRequest cr){
			
			ActivationResponse r = new ActivationResponse ();
			ClientCheck cc = new ClientCheck ();

			// ClientCheck opens and closes its own connection, separate from the one connect opens
			// below.
			CheckResponse chr = cc.Run (cr);
			if (chr.es != null) {
				r.es=chr.es;
				return r;
			}
			
			if (chr._state == DBStates.Activated) {
				r.es=new CodeHaveBeedActivatedBefore();
				return r;
			}
			
			if (chr._state == DBStates.Expired) {
				r.es=new LicenseExpiredError();
				return r;
			}
			
			if (chr._state == DBStates.Updated) {
				r.es=new CodeHasBeedUpdated();
				return r;
			}	
			
			if (chr._state == DBStates.Free) {
				CodeExploded ce = new CodeExploded(cr.code.ToString());
				TimeLicComponent secondPart = ce.GetTime();
				if(secondPart is TimeBoxedLic)
				{
					TimeBoxedLic timeLic = secondPart as TimeBoxedLic;
					// Expiry counts from the server's first activation date: a first activation 40
					// days ago plus a 30-day period lies before now, so the code is rejected.
					if(chr._firstActivation+timeLic.getLicensePeriod()<DateTime.Now)
					{
						r.es=new LicenseExpiredError();
						return r;
					}
				}
				try {
					
					connect ();
					
					ActivationRequest ac = new ActivationRequest (cr.code.ToString (), new PCID ().ToString ());
					ac.host=new HostName().ToString();
					r = activate (ac);
					return r;
				} catch (SocketException se){
					
					switch(se.SocketErrorCode){
					case SocketError.ConnectionRefused:
						throw(new ConectionError());
					}
					
				} catch(ActivationError e) { ///Wystąpił błąd
					r.es=e;
					throw e;
				} catch(Exception e){ ///Inny niepoprawny błąd
					r.es=e;
					throw e;
				} finally {
					// Runs on every exit from the try, so the connection is closed even when an
					// exception is rethrown.
					disconnect();
				} 
				return r;
			}
			if (chr._state == DBStates.Locked) {
				r.es=new CodeHasBeedLocked();
				return r;
			}
				
			r.es=new UnhandeledRequest();	
			return r;
		}

		/// <summary>
		/// Wysyła żądanie aktywacji kodu licencyjnego.
		/// </summary>
		/// <param name="ar">
		/// Żądanie aktywacji kodu licencyjnego.
		/// </param>
		private ActivationResponse activate(ActivationRequest ar){
			
			// BinaryWriter and BinaryReader send and read one length-prefixed string each; a reply
			// of another type becomes an ActivationResponse carrying its error, or a
			// DBOperationError if it has none.
			BinaryWriter writter = new BinaryWriter (_connection.GetStream ());

			writter.Write(ar.ToString());
			try{
				BinaryReader reader = new BinaryReader (_connection.GetStream ());
				string s = reader.ReadString();
				OperationResponse res = OperationResponseFactory.Create(s);
				if(res is ActivationResponse )
					return (ActivationResponse )res; 
				else {
					ActivationResponse ar2 = new ActivationResponse();
					if(res.es!=null)
						ar2.es=res.es;
					else
						ar2.es=new DBOperationError();
					return ar2;
				}
			} catch (System.IO.IOException){
				throw new ConnectionHaveBeenBroken();
			} 
		}
	}
}
