// Stand-in for the Exchange Online server: it can't be reached from here. A small HTTPS server on
// 127.0.0.1 that answers Exchange Web Services' FindItem for one user and one in-memory calendar,
// with Basic authentication or a Bearer token that it was given. Its certificate is ExchangeServer.pfx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

public class ExchangeServer : IDisposable
{
	static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
	static readonly XNamespace M = "http://schemas.microsoft.com/exchange/services/2006/messages";
	static readonly XNamespace T = "http://schemas.microsoft.com/exchange/services/2006/types";

	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly string basicCredentials;

	public ExchangeServer(string userName, string password)
	{
		using (var pfx = new MemoryStream())
		{
			typeof(ExchangeServer).Assembly.GetManifestResourceStream("ExchangeServer.pfx").CopyTo(pfx);
			Certificate = new X509Certificate2(pfx.ToArray(), "stand-in");
		}
		basicCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
		listener.Start();
		Task.Run(AcceptAsync);
	}

	public X509Certificate2 Certificate { get; }

	public Uri Address => new Uri($"https://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/EWS/Exchange.asmx");

	/// <summary>
	/// The calendar's appointments: subject, start and end (UTC).
	/// </summary>
	public List<Tuple<string, DateTime, DateTime>> Calendar { get; } = new List<Tuple<string, DateTime, DateTime>>();

	public HashSet<string> AccessTokens { get; } = new HashSet<string>();

	public void Dispose() => listener.Stop();

	async Task AcceptAsync()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	/// <summary>
	/// One request a connection; the response closes it.
	/// </summary>
	void Serve(TcpClient client)
	{
		using (client)
		using (var stream = new SslStream(client.GetStream()))
		{
			stream.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
			var head = new StringBuilder();
			while (!head.ToString().EndsWith("\r\n\r\n"))
				head.Append((char)stream.ReadByte());
			var headers = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(1)
				.Select(h => h.Split(new[] { ':' }, 2)).ToDictionary(h => h[0].Trim(), h => h[1].Trim(), StringComparer.OrdinalIgnoreCase);
			if (headers.TryGetValue("Expect", out string expect) && expect == "100-continue")
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
			var body = new byte[int.Parse(headers["Content-Length"])];
			for (int read = 0; read < body.Length;)
				read += stream.Read(body, read, body.Length - read);
			headers.TryGetValue("Authorization", out string authorization);
			if (authorization != "Basic " + basicCredentials
				&& !(authorization != null && authorization.StartsWith("Bearer ") && AccessTokens.Contains(authorization.Substring(7))))
			{
				Write(stream, "401 Unauthorized", "WWW-Authenticate: Basic realm=\"Exchange\"\r\n", "");
				return;
			}

			// Every request is answered as FindItem whatever its SOAP action. The folder,
			// traversal and item shape it names are ignored, though Exchange honours them.
			var response = new XElement(Soap + "Envelope", new XElement(Soap + "Body",
				new XElement(M + "FindItemResponse", new XAttribute(XNamespace.Xmlns + "m", M), new XAttribute(XNamespace.Xmlns + "t", T),
					new XElement(M + "ResponseMessages", FindItem(XDocument.Parse(Encoding.UTF8.GetString(body)).Descendants(M + "CalendarView").Single())))));
			Write(stream, "200 OK", "Content-Type: text/xml; charset=utf-8\r\n", response.ToString(SaveOptions.DisableFormatting));
		}
	}

	/// <summary>
	/// The calendar's appointments that overlap [StartDate, EndDate), at most MaxEntriesReturned.
	/// </summary>
	XElement FindItem(XElement view)
	{
		DateTime start = XmlConvert.ToDateTime((string)view.Attribute("StartDate"), XmlDateTimeSerializationMode.Utc);
		DateTime end = XmlConvert.ToDateTime((string)view.Attribute("EndDate"), XmlDateTimeSerializationMode.Utc);
		if (end < start)
			return new XElement(M + "FindItemResponseMessage", new XAttribute("ResponseClass", "Error"),
				new XElement(M + "MessageText", "EndDate is earlier than StartDate"),
				new XElement(M + "ResponseCode", "ErrorCalendarEndDateIsEarlierThanStartDate"));

		var items = Calendar.Where(a => a.Item2 < end && a.Item3 > start).OrderBy(a => a.Item2)
			.Take((int?)view.Attribute("MaxEntriesReturned") ?? int.MaxValue)
			.Select(a => new XElement(T + "CalendarItem", new XElement(T + "Subject", a.Item1),
				new XElement(T + "Start", XmlConvert.ToString(a.Item2, XmlDateTimeSerializationMode.Utc)),
				new XElement(T + "End", XmlConvert.ToString(a.Item3, XmlDateTimeSerializationMode.Utc))));
		return new XElement(M + "FindItemResponseMessage", new XAttribute("ResponseClass", "Success"),
			new XElement(M + "ResponseCode", "NoError"),
			new XElement(M + "RootFolder", new XElement(T + "Items", items)));
	}

	static void Write(Stream stream, string status, string headers, string body)
	{
		byte[] content = Encoding.UTF8.GetBytes(body);
		byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\n{headers}Content-Length: {content.Length}\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(content, 0, content.Length);
	}
}
