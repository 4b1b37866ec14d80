// Stand-ins for the servers that the code calls, as one HTTP proxy on 127.0.0.1: Windows Live contacts (the user counts as
// signed in), the ad server, and the vendor's sda ad and licence service (SOAP 1.1; the licence is always refused).
// https and any other host answer 502, as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Internet
{
    public class Server
    {
        public const string Cid = "cid-5c0e1d4a7b2f3e96";
        public const int PageSize = 3;
        public List<string[]> Contacts = new List<string[]>();
        public bool NoAd, NoFill, PayPal;
        public string AdUri = "b1a2c3d4-0000-4000-8000-00000000c0de", Sale = "";
        public TextWriter Log = Console.Out;
        public int Port { get; private set; }
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", tempuri = "http://tempuri.org/";

        /// <summary>a blank PNG of one pixel</summary>
        public static readonly byte[] Placeholder = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGD4DwABBAEAwS2OUAAAAABJRU5ErkJggg==");

        public static int Main(string[] args)
        {
            Server s = new Server();
            int port = 0;
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--contacts": s.Contacts = File.ReadAllLines(args[++i]).Where(l => l.Trim() != "").Select(l => l.Split('|')).ToList(); break;
                    case "--no-ad": s.NoAd = true; break;
                    case "--no-fill": s.NoFill = true; break;
                    case "--paypal": s.PayPal = true; break;
                    case "--sale": s.Sale = args[++i]; break;
                    case "--ad-uri": s.AdUri = args[++i]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            s.Start(port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        using (c)
                            try { Serve(c.GetStream()); }
                            catch (Exception e) when (e is IOException || e is FormatException || e is IndexOutOfRangeException) { }  // a connection that sent no request
                    });
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(Stream s)
        {
            // request line, headers, body
            string[] first = ReadLine(s).Split(' ');
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A header name that comes twice keeps only its last value here, whereas HTTP allows
            // repeated headers to be combined into one list.
            for (string l = ReadLine(s); l != ""; l = ReadLine(s))
                headers[l.Substring(0, l.IndexOf(':'))] = l.Substring(l.IndexOf(':') + 1).Trim();
            if (headers.TryGetValue("Expect", out string expect) && expect.Contains("100"))
                s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            MemoryStream body = new MemoryStream();
            if (headers.TryGetValue("Content-Length", out string length))
                Copy(s, body, int.Parse(length));
            else if (headers.TryGetValue("Transfer-Encoding", out string te) && te.Contains("chunked"))
                for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0], 16)) > 0; ReadLine(s))
                    Copy(s, body, n);
            string method = first[0], target = first[1];
            string note = "";
            int status = 200;
            string type = "text/html; charset=utf-8", location = null;
            byte[] answer = new byte[0];
            Uri uri = method == "CONNECT" ? null : new Uri(target);
            if (uri == null || uri.Scheme != "http")
                status = 502;
            else if (uri.Host == "profile.live.com" && uri.AbsolutePath == "/contacts")
            {
                status = 302;
                location = "http://" + Cid + ".profile.live.com/contacts";
            }
            else if (uri.Host.EndsWith(".profile.live.com") && uri.AbsolutePath == "/contacts")
                answer = Encoding.UTF8.GetBytes(ContactsPage(uri.Host, uri.Query.StartsWith("?page=") ? int.Parse(uri.Query.Substring(6)) : 1));
            else if (uri.Host.EndsWith(".profile.live.com") && uri.AbsolutePath.StartsWith("/pic/"))
            {
                type = "image/png";
                answer = Placeholder;
            }
            else if (uri.Host == "ads.adserver.example" && uri.AbsolutePath == "/getAd.php5")
                answer = NoFill ? answer : Encoding.UTF8.GetBytes(Ad(Query(uri)));
            else if (uri.Host == "ads.adserver.example" && uri.AbsolutePath == "/landing")
                answer = Encoding.UTF8.GetBytes("<html><body><h1>Example Ad</h1><p>" + WebUtility.HtmlEncode(uri.Query) + "</p></body></html>");
            else if (uri.Host == "ads.adserver.example" && uri.AbsolutePath == "/banner.png")
            {
                type = "image/png";
                answer = Placeholder;
            }
            else if (uri.Host == "vendor.example" && uri.AbsolutePath == "/adService.asmx" && method == "POST")
            {
                string action = headers.TryGetValue("SOAPAction", out string a) ? a.Trim('"') : "";
                note = " " + action;
                type = "text/xml; charset=utf-8";
                XElement result = Soap(action.Substring(action.LastIndexOf('/') + 1), XDocument.Parse(Encoding.UTF8.GetString(body.ToArray())), ref note);
                if (result == null)
                {
                    status = 500;
                    result = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "no action " + action));
                }
                answer = Encoding.UTF8.GetBytes(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", result)).ToString(SaveOptions.DisableFormatting));
            }
            else
                status = 502;
            lock (this) Log.WriteLine("[Internet] " + method + " " + target + note + (status != 200 ? " -> " + status : ""));
            StringBuilder h = new StringBuilder("HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 302 ? "Found" : status == 500 ? "Internal Server Error" : "Bad Gateway") + "\r\n");
            // Every answer carries Connection: close and the stream is dropped after one response,
            // so unlike an HTTP/1.1 server this one never keeps a connection open for a second
            // request.
            h.Append("Content-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n");
            if (location != null) h.Append("Location: " + location + "\r\n");
            byte[] head = Encoding.ASCII.GetBytes(h.Append("\r\n").ToString());
            s.Write(head, 0, head.Length);
            s.Write(answer, 0, answer.Length);
        }

        static string ReadLine(Stream s)
        {
            StringBuilder b = new StringBuilder();
            for (int c; (c = s.ReadByte()) != -1 && c != '\n';)
                if (c != '\r') b.Append((char)c);
            return b.ToString();
        }

        static void Copy(Stream from, Stream to, int n)
        {
            byte[] buffer = new byte[n];
            for (int read = 0, r; read < n && (r = from.Read(buffer, read, n - read)) > 0; read += r) { }
            to.Write(buffer, 0, n);
        }

        static Dictionary<string, string> Query(Uri uri)
        {
            return uri.Query.TrimStart('?').Split('&').Where(p => p.Contains('=')).GroupBy(p => p.Substring(0, p.IndexOf('=')))
                .ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First().Substring(g.Key.Length + 1)));
        }

        /// <summary>page n of the contacts, in the markup of the contacts list</summary>
        string ContactsPage(string host, int n)
        {
            int last = Math.Max(1, (Contacts.Count + PageSize - 1) / PageSize);
            StringBuilder b = new StringBuilder("<html><body><ul class=\"c_ic c_ic_h_m\">\n");
            int i = 1;
            foreach (string[] c in Contacts.Skip((n - 1) * PageSize).Take(PageSize))
            {
                int number = (n - 1) * PageSize + i;
                b.Append("<li id=ic" + i.ToString("x") + "><IMG class=c_ic_tile src=\"http://" + host + "/pic/" + number + ".png\"><span class=\"c_lnw\">" + c[0] + "</span>");
                if (c.Length > 1 && c[1] != "")
                    b.Append("<a class=\"CallAction_" + (i - 1) + " t\" href=\"tel:" + string.Concat(c[1].Select(ch => char.IsLetterOrDigit(ch) || "-._~".IndexOf(ch) > -1 ? ch.ToString() : "%" + ((int)ch).ToString("x2"))) + "\">call</a>");
                if (c.Length > 2 && c[2] != "")
                    b.Append("<a class=\"Email_" + (i - 1) + " t\" href=\"mailto:" + c[2] + "\">mail</a>");
                b.Append("</li>\n");
                i++;
            }
            b.Append("</ul>\n");
            if (n == 1 && last > 1)
                b.Append("<A class=\"c_pl c_p_last\" href=\"/contacts?page=" + last + "\">" + last + "</A>\n");
            return b.Append("</body></html>").ToString();
        }

        static string Ad(Dictionary<string, string> q)
        {
            string adtype = q.GetValueOrDefault("adtype", ""), w = q.GetValueOrDefault("hswd", "480"), h = q.GetValueOrDefault("hsht", "80");
            return "<a href=\"http://ads.adserver.example/landing?adtype=" + Uri.EscapeDataString(adtype) + "\"><img src=\"http://ads.adserver.example/banner.png\" width=\"" + w + "\" height=\"" + h + "\" alt=\"" + adtype + "\"/></a>";
        }

        /// <summary>the answer of the sda service's operation, or null for none</summary>
        XElement Soap(string op, XDocument request, ref string note)
        {
            switch (op)
            {
                case "adateg":
                    return new XElement(tempuri + "adategResponse", NoAd ? null : new object[] {
                        new XElement(tempuri + "adategResult", Convert.ToBase64String(Placeholder)),
                        new XElement(tempuri + "uri", AdUri), new XElement(tempuri + "PP", PayPal ? "true" : "false"), new XElement(tempuri + "sale", Sale) });
                case "cilsah":
                case "cilger":
                    return new XElement(tempuri + op + "Response", new XElement(tempuri + op + "Result", "false"));
                case "subscribe":
                    note += " " + (string)request.Descendants(tempuri + "mail").FirstOrDefault();
                    return new XElement(tempuri + "subscribeResponse");
            }
            return null;
        }
    }
}
