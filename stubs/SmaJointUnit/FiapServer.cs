// Stand-in for the SmaJoint unit (a device) / the IEEE1888 storage server, written from the program's callers.
// FIAP over SOAP 1.1 (queryRQ/queryRS, dataRQ/dataRS) over plain HTTP/1.1, one request per
// connection, as the program's WCF basicHttpBinding client (XmlSerializer, src/IEEE1888) sends
// and reads it. The listening socket reuses its address, so a restart within a minute binds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace SmaJointUnit
{
    public class FiapServer
    {
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Fiap = "http://soap.fiap.org/";
        public static readonly XNamespace Gutp = "http://gutp.jp/fiap/2009/11/";

        public readonly Store Store = new Store();
        readonly TcpListener listener;
        public readonly string Url;

        public FiapServer(string url)
        {
            Url = url;
            Uri u = new Uri(url);
            listener = new TcpListener(IPAddress.Parse(u.Host), u.Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        }

        public void Start()
        {
            listener.Start();
            Thread t = new Thread(Loop);
            t.IsBackground = true;
            t.Start();
        }

        void Loop()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        // Reads one request (headers, then Content-Length bytes) and answers it.
        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StringBuilder head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                    {
                        int b = stream.ReadByte();
                        if (b < 0) return;
                        head.Append((char)b);
                    }
                    int length = 0;
                    foreach (string line in head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Only a body with a Content-Length is read. A request sent with chunked
                        // transfer coding, which an HTTP/1.1 server must accept, gets a length of
                        // 0 here, so the empty body fails to parse and is answered with a 500
                        // fault.
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
                        if (line.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase)) Send(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) return;
                        read += n;
                    }
                    int status;
                    byte[] bytes = Answer(Encoding.UTF8.GetString(body), out status);
                    Send(stream, "HTTP/1.1 " + status + (status == 200 ? " OK" : " Internal Server Error") + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: "
                        + bytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(Url + ": " + e.Message);
                }
            }
        }

        static void Send(NetworkStream stream, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            stream.Write(b, 0, b.Length);
        }

        byte[] Answer(string request, out int status)
        {
            XElement reply;
            status = 200;
            try
            {
                XElement body = XDocument.Parse(request).Root.Element(Soap + "Body");
                XElement op = body.Elements().First();
                XElement transport = op.Element(Gutp + "transport");
                if (op.Name == Fiap + "queryRQ") reply = new XElement(Fiap + "queryRS", Query(transport));
                else if (op.Name == Fiap + "dataRQ") reply = new XElement(Fiap + "dataRS", Data(transport));
                else throw new Exception("unknown operation " + op.Name);
            }
            catch (Exception e)
            {
                status = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", e.Message));
            }
            XElement env = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName),
                new XElement(Soap + "Body", reply));
            return Encoding.UTF8.GetBytes(env.ToString(SaveOptions.DisableFormatting));
        }

        XElement Data(XElement transport)
        {
            XElement body = transport.Element(Gutp + "body");
            if (body != null)
            {
                foreach (XElement point in body.Descendants(Gutp + "point"))
                {
                    string id = (string)point.Attribute("id");
                    if (id == null) continue;
                    foreach (XElement value in point.Elements(Gutp + "value"))
                    {
                        DateTimeOffset time = Store.ParseTime((string)value.Attribute("time")) ?? Now();
                        Write(id, time, value.Value);
                    }
                }
            }
            return new XElement(Gutp + "transport", new XElement(Gutp + "header", new XElement(Gutp + "OK")));
        }

        XElement Query(XElement transport)
        {
            XElement query = transport.Element(Gutp + "header").Element(Gutp + "query");
            XElement echo = new XElement(query);
            // The echoed query drops any cursor, and the body carries every matching value in one
            // reply. acceptableSize is never read, so there is none of the cursor paging that FIAP
            // storage defines.
            echo.SetAttributeValue("cursor", null);
            XElement header = new XElement(Gutp + "header", new XElement(Gutp + "OK"), echo);
            if ((string)query.Attribute("type") == "stream")
            {
                Stream(query);
                return new XElement(Gutp + "transport", header);
            }
            XElement body = new XElement(Gutp + "body");
            foreach (XElement key in query.Elements(Gutp + "key"))
            {
                XElement point = new XElement(Gutp + "point", new XAttribute("id", (string)key.Attribute("id") ?? ""));
                foreach (Sample s in Read(key))
                    point.Add(new XElement(Gutp + "value", new XAttribute("time", Store.FormatTime(s.Time)), s.Value ?? ""));
                body.Add(point);
            }
            return new XElement(Gutp + "transport", header, body);
        }

        // The time now as this server's clock gives it.
        public virtual DateTimeOffset Now() { return DateTimeOffset.Now; }

        // A value written with data; the storage keeps every value.
        protected virtual void Write(string id, DateTimeOffset time, string value)
        {
            Store.Put(id, time, value, true);
        }

        // The values that answer one key of a storage query.
        protected virtual List<Sample> Read(XElement key)
        {
            return Store.Select(key);
        }

        // A stream query: the storage answers OK and keeps no subscription.
        protected virtual void Stream(XElement query) { }

        // POSTs a WCF-style dataRQ with the given points to url (errors are ignored).
        public static void PostData(string url, IEnumerable<KeyValuePair<string, Sample>> points)
        {
            XElement body = new XElement(Gutp + "body");
            foreach (var p in points)
                body.Add(new XElement(Gutp + "point", new XAttribute("id", p.Key),
                    new XElement(Gutp + "value", new XAttribute("time", Store.FormatTime(p.Value.Time)), p.Value.Value)));
            XElement env = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName),
                new XElement(Soap + "Body", new XElement(Fiap + "dataRQ", new XElement(Gutp + "transport", body))));
            Post(url, env.ToString(SaveOptions.DisableFormatting), "http://soap.fiap.org/data");
        }

        public static void Post(string url, string xml, string action)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                    req.Method = "POST";
                    req.ContentType = "text/xml; charset=utf-8";
                    req.Headers.Add("SOAPAction", "\"" + action + "\"");
                    req.ServicePoint.Expect100Continue = false;
                    req.Timeout = 10000;
                    byte[] bytes = Encoding.UTF8.GetBytes(xml);
                    req.ContentLength = bytes.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
                    using (WebResponse resp = req.GetResponse()) { }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("POST " + url + ": " + e.Message);
                }
            });
        }
    }
}
