// Stand-in for ZalviVio's web service, the games' server behind com.ZalviVio.WebServices.SydaTorervice,
// which can't be reached from here. It listens on 127.0.0.1 and answers the SOAP 1.1 calls GetTurns,
// GetGames and GetEncryption (document/literal, wrapped), both at http://127.0.0.1:PORT/Soap/Service.asmx
// and as the HTTP proxy for the service's own https address, whose CONNECT it answers itself over TLS
// (a plain request for that address is refused):
//     mono bin/ZalviVioService.exe [PORT [ACCOUNTS-FILE]]      (PORT 8080, accounts.xml beside it)
// Its certificate for the service's host is made at its first start and kept beside the accounts file
// (accounts.pfx with its key, accounts.pem to trust it with `cert-sync --user`).
// GetTurns and GetGames answer Status 0 and the account's turns or games for its email address and
// password, and Status 1 with a Message otherwise. GetEncryption answers, with Status 0, the Base64 of
// the SHA-1 hash of the UTF-8 bytes of the Value given.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using com.ZalviVio.WebServices;

namespace ZalviVio.Stubs
{
	public class Account
	{
		public string UserId;
		public string Password;
		public CalletixMyTurn[] Turns;
		public string PlayAllUrl;
		public int Interval;
		public string UpgradePage;
		public CalletixMyGame[] Games;
	}

	public class ZalviVioService
	{
		const string Ns = "http://WebServices.ZalviVio.com/Soap/";
		const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
		const string WrongLogin = "Wrong email address or password.";
		private Account[] accounts;
		private TcpListener listener;
		private X509Certificate2 certificate;

		public ZalviVioService(int port, string accountsFile)
		{
			using (Stream file = File.OpenRead(accountsFile)) {
				XmlRootAttribute root = new XmlRootAttribute("Accounts");
				root.Namespace = Ns;
				accounts = (Account[])new XmlSerializer(typeof(Account[]), root).Deserialize(file);
			}
			string pfx = Path.ChangeExtension(accountsFile, ".pfx");
			if (!File.Exists(pfx)) {
				MakeCertificate(new Uri(new SydaTorervice().Url).Host, pfx, Path.ChangeExtension(accountsFile, ".pem"));
			}
			certificate = new X509Certificate2(pfx, "");
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread thread = new Thread(new ThreadStart(Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string accountsFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.xml");
			new ZalviVioService(port, accountsFile);
			Console.WriteLine("ZalviVio web service stand-in on http://127.0.0.1:{0}/Soap/Service.asmx", port);
			Thread.Sleep(Timeout.Infinite);
		}

		public void Stop() {listener.Stop();}

		// A self-signed certificate for host, with its key, as PKCS #12 (no password) and PEM.
		private static void MakeCertificate(string host, string pfx, string pem)
		{
			RSA key = RSA.Create();
			Mono.Security.X509.X509CertificateBuilder builder = new Mono.Security.X509.X509CertificateBuilder(3);
			builder.SerialNumber = Guid.NewGuid().ToByteArray();
			builder.IssuerName = builder.SubjectName = "CN=" + host;
			builder.NotBefore = DateTime.UtcNow.AddDays(-1);
			builder.NotAfter = DateTime.UtcNow.AddYears(10);
			builder.SubjectPublicKey = key;
			builder.Hash = "SHA256";
			byte[] certificate = builder.Sign(key);
			Mono.Security.X509.PKCS12 store = new Mono.Security.X509.PKCS12();
			store.Password = "";
			store.AddCertificate(new Mono.Security.X509.X509Certificate(certificate));
			store.AddPkcs8ShroudedKeyBag(key);
			File.WriteAllBytes(pfx, store.GetBytes());
			File.WriteAllText(pem, "-----BEGIN CERTIFICATE-----\n"
				+ Convert.ToBase64String(certificate, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
		}

		private void Serve()
		{
			while (true) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				} catch (SocketException) {
					return;
				}
				using (client) {
					try {
						Answer(client.GetStream());
					} catch (Exception e) {
						Console.Error.WriteLine(e);
					}
				}
			}
		}

		// One HTTP request a connection: its request line (a path, the absolute URL a proxy gets, or a
		// CONNECT, answered by one request over TLS), headers, then Content-Length bytes of SOAP envelope.
		private void Answer(Stream stream)
		{
			int length = 0;
			string line;
			string[] requestLine = ReadLine(stream).Split(' ');
			while ((line = ReadLine(stream)) != "") {
				string[] header = line.Split(new char[] {':'}, 2);
				if (header[0].ToLower() == "content-length") {
					length = int.Parse(header[1]);
				} else if (header[0].ToLower() == "expect") {
					Send(stream, "100 Continue", new byte[0]);
				}
			}
			if (requestLine[0] == "CONNECT") {
				Send(stream, "200 Connection established", new byte[0]);
				SslStream tls = new SslStream(stream);
				tls.AuthenticateAsServer(certificate);
				Answer(tls);
				tls.Close();
				return;
			}
			byte[] body = new byte[length];
			for (int read = 0, count; read < length; read += count) {
				if ((count = stream.Read(body, read, length - read)) == 0) {
					throw new EndOfStreamException("The request ended before its Content-Length.");
				}
			}
			if (requestLine[1].StartsWith("http:")) {
				Send(stream, "403 Forbidden", new byte[0]);
				return;
			}
			XmlDocument request = new XmlDocument();
			request.Load(new MemoryStream(body));
			XmlElement call = (XmlElement)request.GetElementsByTagName("Body", SoapNs)[0].FirstChild;

			MemoryStream reply = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(reply, new UTF8Encoding(false));
			writer.WriteStartElement("soap", "Envelope", SoapNs);
			writer.WriteStartElement("soap", "Body", SoapNs);
			writer.WriteStartElement(call.LocalName + "Response", Ns);
			object result = Call(call);
			XmlRootAttribute root = new XmlRootAttribute(call.LocalName + "Result");
			root.Namespace = Ns;
			new XmlSerializer(result.GetType(), root).Serialize(writer, result);
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Flush();
			Send(stream, "200 OK", reply.ToArray());
		}

		private object Call(XmlElement call)
		{
			if (call.LocalName == "GetEncryption") {
				CalletixEncryptResponse encrypted = new CalletixEncryptResponse();
				encrypted.Value = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Argument(call, "Value"))));
				return encrypted;
			}
			string userId = Argument(call, "UserId"), password = Argument(call, "Password");
			Account account = Array.Find(accounts, delegate(Account a) {
				return a.UserId == userId && a.Password == password;
			});
			if (call.LocalName == "GetTurns") {
				SydaTorResponse turns = new SydaTorResponse();
				if (account == null) {
					turns.Status = 1;
					turns.Message = WrongLogin;
				} else {
					turns.Turns = account.Turns;
					turns.PlayAllUrl = account.PlayAllUrl;
					turns.Interval = account.Interval;
					turns.UpgradePage = account.UpgradePage;
				}
				return turns;
			}
			if (call.LocalName == "GetGames") {
				CalletixMyGamesResponse games = new CalletixMyGamesResponse();
				if (account == null) {
					games.Status = 1;
					games.Message = WrongLogin;
				} else {
					games.Games = account.Games;
					games.Interval = account.Interval;
					games.UpgradePage = account.UpgradePage;
				}
				return games;
			}
			throw new InvalidOperationException("No such call: " + call.LocalName);
		}

		private static string Argument(XmlElement call, string name)
		{
			XmlNode value = call[name, Ns];
			return value == null ? null : value.InnerText;
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			for (int c = stream.ReadByte(); c != '\n' && c != -1; c = stream.ReadByte()) {
				if (c != '\r') {
					line.Append((char)c);
				}
			}
			return line.ToString();
		}

		private static void Send(Stream stream, string status, byte[] body)
		{
			string head = "HTTP/1.1 " + status + "\r\n";
			if (body.Length > 0) {
				head += "Content-Type: text/xml; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n";
			}
			byte[] bytes = Encoding.ASCII.GetBytes(head + "\r\n");
			stream.Write(bytes, 0, bytes.Length);
			stream.Write(body, 0, body.Length);
		}
	}
}
