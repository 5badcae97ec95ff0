// Stand-in server, not the real one: it plays the weather agency's site (http://www.jma.go.jp/)
// and the update web service (http://updates.example/Update/Update.asmx) for WM6DeAmedas, which
// reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT).
//   GET of a file under site/ sends it (.html as Shift_JIS); GET of any other .png sends a map
//   drawn for that path; anything else is 404.
//   POST /Update/Update.asmx answers IsLatest, LatestVersion and GetUrl (SOAP 1.1).
// Usage: mono StubServer.exe [--port 8080] [--delay ms] [--latest 1.0.0.0] [--url page]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Velsavex.WindowsMobile.WM6DeAmedas.Stubs
{
    public class StubServer
    {
        private readonly TcpListener listener;
        private readonly string siteDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");

        /// <summary>Milliseconds to wait before each response.</summary>
        public int Delay;
        public string LatestVersion = "1.0.0.0";
        public string DownloadUrl = "http://updates.example/download/WM6DeAmedas.html";
        /// <summary>Each request as "METHOD url", oldest first.</summary>
        public readonly List<string> Requests = new List<string>();

        public StubServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i]] = args[i + 1];
            string value;
            var server = new StubServer(options.TryGetValue("--port", out value) ? int.Parse(value) : 8080);
            if (options.TryGetValue("--delay", out value)) server.Delay = int.Parse(value);
            if (options.TryGetValue("--latest", out value)) server.LatestVersion = value;
            if (options.TryGetValue("--url", out value)) server.DownloadUrl = value;
            server.Start();
            Console.WriteLine("Stand-in server on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    // Request line and headers, up to the blank line.
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string[] request = ReadLine(stream).Split(' ');
                    string line;
                    while ((line = ReadLine(stream)).Length > 0)
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    string length;
                    byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                    for (int read = 0; read < body.Length; )
                    {
                        int n = stream.Read(body, read, body.Length - read);
                        if (n == 0) break;
                        read += n;
                    }
                    // A proxy gets the absolute URL; a direct request gets the path alone.
                    string path = Uri.UnescapeDataString(new Uri(new Uri("http://localhost/"), request[1]).AbsolutePath);

                    lock (Requests) Requests.Add(request[0] + " " + request[1]);
                    Console.WriteLine(request[0] + " " + request[1]);
                    Thread.Sleep(Delay);
                    string soapAction;
                    if (request[0] == "POST" && path == "/Update/Update.asmx" && headers.TryGetValue("SOAPAction", out soapAction))
                        Send(stream, "200 OK", "text/xml; charset=utf-8", AnswerSoap(soapAction.Trim('"'), body));
                    else if (request[0] == "GET" && File.Exists(Path.Combine(siteDirectory, path.TrimStart('/'))))
                        Send(stream, "200 OK", "text/html; charset=Shift_JIS", SiteFile(Path.Combine(siteDirectory, path.TrimStart('/'))));
                    else if (request[0] == "GET" && path.EndsWith(".png"))
                        Send(stream, "200 OK", "image/png", DrawMap(path));
                    else
                        Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"));
                }
            }
            catch (IOException)
            {
                // The client went away, for example when a download was stopped.
            }
        }

        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') bytes.Add((byte)b);
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        private static void Send(Stream stream, string status, string contentType, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType +
                "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Pages are kept as UTF-8 and sent as Shift_JIS, the encoding the program reads them in.
        /// </summary>
        private static byte[] SiteFile(string file)
        {
            if (!file.EndsWith(".html")) return File.ReadAllBytes(file);
            return Encoding.GetEncoding("Shift_JIS").GetBytes(File.ReadAllText(file, Encoding.UTF8));
        }

        /// <summary>
        /// A 640x480 map with a grid and the requested path on it, so each address shows its own map.
        /// </summary>
        private static byte[] DrawMap(string path)
        {
            using (var bitmap = new Bitmap(640, 480))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 14))
            using (var stream = new MemoryStream())
            {
                g.Clear(Color.FromArgb(200, 225, 255));
                for (int i = 0; i <= 640; i += 40)
                {
                    g.DrawLine(Pens.SteelBlue, i, 0, i, 480);
                    g.DrawLine(Pens.SteelBlue, 0, i, 640, i);
                }
                g.DrawRectangle(Pens.DarkRed, 0, 0, 639, 479);
                g.DrawString(path, font, Brushes.Black, 20, 220);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Answers the three calls of com.velsavex.Update, document/literal wrapped in http://tempuri.org/.
        /// </summary>
        private byte[] AnswerSoap(string action, byte[] body)
        {
            var document = new XmlDocument();
            document.LoadXml(Encoding.UTF8.GetString(body));
            var ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("t", "http://tempuri.org/");
            string name = action.Substring(action.LastIndexOf('/') + 1);
            string result;
            if (name == "IsLatest")
            {
                string version = document.SelectSingleNode("//t:IsLatest/t:version", ns).InnerText;
                result = new Version(version) >= new Version(LatestVersion) ? "true" : "false";
            }
            else if (name == "LatestVersion")
                result = LatestVersion;
            else if (name == "GetUrl")
                result = DownloadUrl;
            else
                throw new IOException("unknown SOAPAction " + action);
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<" + name + "Response xmlns=\"http://tempuri.org/\"><" + name + "Result>" + SecurityElement.Escape(result) +
                "</" + name + "Result></" + name + "Response></soap:Body></soap:Envelope>");
        }
    }
}
