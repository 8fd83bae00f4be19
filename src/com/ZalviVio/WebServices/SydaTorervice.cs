/*
 * Provides a SOAP client proxy for a remote service with three operations: fetching pending turns,
 * fetching games, and an encryption call. Each operation can be called synchronously or as an
 * asynchronous Begin/End pair. All calls go through the base class's Invoke, BeginInvoke and
 * EndInvoke, which send the argument array in order and return the reply as an object array. The
 * classes after the proxy are plain data holders. The XML serializer fills their public fields by
 * matching element names in the service namespace.
 */
namespace com.ZalviVio.WebServices {
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using System.Web.Services.Protocols;
	using System.Web.Services;


	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class SydaTorervice : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
		public SydaTorervice() {
			// The endpoint is fixed here, but Url stays settable, so a caller can point the proxy
			// at another server before making a call.
			this.Url = "https://webservices.zalvivio.com/Soap/Service.asmx";
		}
    
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WebServices.ZalviVio.com/Soap/GetTurns", RequestNamespace="http://WebServices.ZalviVio.com/Soap/", ResponseNamespace="http://WebServices.ZalviVio.com/Soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public SydaTorResponse GetTurns(string UserId, string Password, string VendorAndVersion) {
			// The string must match this method's name, because the base class looks up the SOAP
			// attributes on the method with that name. The array carries the arguments in declared
			// order.
			object[] results = this.Invoke("GetTurns", new object[] {
                                                                    UserId,
                                                                    Password,
                                                                    VendorAndVersion});
			// With the wrapped style there is a single return element, so index 0 holds the whole
			// response. A SOAP fault is thrown as an exception from Invoke before this line runs.
			return ((SydaTorResponse)(results[0]));
		}
    
		public System.IAsyncResult BeginGetTurns(string UserId, string Password, string VendorAndVersion, System.AsyncCallback callback, object asyncState) {
			// Sends the same request without blocking. The callback runs when the request
			// completes, and asyncState comes back through the returned IAsyncResult. The result
			// is available only from EndGetTurns.
			return this.BeginInvoke("GetTurns", new object[] {
                                                              UserId,
                                                              Password,
                                                              VendorAndVersion}, callback, asyncState);
		}
    
		public SydaTorResponse EndGetTurns(System.IAsyncResult asyncResult) {
			// Waits for the request started by BeginGetTurns if it is still running, and rethrows
			// any fault that request produced.
			object[] results = this.EndInvoke(asyncResult);
			return ((SydaTorResponse)(results[0]));
		}
		
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WebServices.ZalviVio.com/Soap/GetGames", RequestNamespace="http://WebServices.ZalviVio.com/Soap/", ResponseNamespace="http://WebServices.ZalviVio.com/Soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CalletixMyGamesResponse GetGames(string UserId, string Password, string VendorAndVersion) {
			// Uses the same three credential arguments and the same calling pattern as GetTurns,
			// but the reply lists games rather than turns.
			object[] results = this.Invoke("GetGames", new object[] {
                                                                    UserId,
                                                                    Password,
                                                                    VendorAndVersion});
			return ((CalletixMyGamesResponse)(results[0]));
		}
    
		public System.IAsyncResult BeginGetGames(string UserId, string Password, string VendorAndVersion, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetGames", new object[] {
                                                              UserId,
                                                              Password,
                                                              VendorAndVersion}, callback, asyncState);
		}
    
		public CalletixMyGamesResponse EndGetGames(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((CalletixMyGamesResponse)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://WebServices.ZalviVio.com/Soap/GetEncryption", RequestNamespace="http://WebServices.ZalviVio.com/Soap/", ResponseNamespace="http://WebServices.ZalviVio.com/Soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CalletixEncryptResponse GetEncryption(string Value) {
			// This is the only operation that takes a single argument and no user credentials.
			object[] results = this.Invoke("GetEncryption", new object[] {
                                                                         Value});
			return ((CalletixEncryptResponse)(results[0]));
		}
    
		public System.IAsyncResult BeginGetEncryption(string Value, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetEncryption", new object[] {
                                                                  Value}, callback, asyncState);
		}
    
		public CalletixEncryptResponse EndGetEncryption(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((CalletixEncryptResponse)(results[0]));
		}
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class SydaTorResponse {
        
		/// <summary>
		/// The XML serializer leaves this array null, not empty, when the reply has no turn
		/// elements, so check it before iterating.
		/// </summary>
		public CalletixMyTurn[] Turns;
        
		public string PlayAllUrl;
        
		/// <summary>
		/// Status, Interval and Message arrive as sent by the service, and this client applies no
		/// meaning to them here.
		/// </summary>
		public int Status;
        
		public int Interval;
        
		public string Message;
        
		public string UpgradePage;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class CalletixMyTurn {
        
		public string Title;
        
		public int PlayerId;
        
		public string Url;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class CalletixEncryptResponse {
        
		/// <summary>
		/// Status and Message travel alongside Value in the same reply, so a caller can check both
		/// before using Value.
		/// </summary>
		public string Value;
        
		public int Status;
        
		public string Message;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class CalletixMyGamePlayer {
        
		public int Id;
        
		public int TeamStatus;

		public string Title;
        
		public int ListOrder;
        
		public string PlayUrl;
	}
    
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class CalletixMyGame
	{
		public int Id;
        
		public int Type;
        
		public string Title;
        
		public string SpectateUrl;
        
		public int Status;
        
		/// <summary>
		/// Created and LastMove are parsed from XML dateTime text during deserialization.
		/// </summary>
		public System.DateTime Created;
        
		public System.DateTime LastMove;
        
		/// <summary>
		/// As with Turns, this array is null when a game lists no players.
		/// </summary>
		public CalletixMyGamePlayer[] Players;
	}
    
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WebServices.ZalviVio.com/Soap/")]
	public class CalletixMyGamesResponse
	{
		/// <summary>
		/// This array is null when the reply contains no games.
		/// </summary>
		public CalletixMyGame[] Games;
        
		public int Status;
        
		public int Interval;
        
		public string Message;
        
		public string UpgradePage;
	}
}
