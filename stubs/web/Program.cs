// Web stand-in: one small HTTP server on 127.0.0.1 that answers, from the data folders beside it,
// the web services the player calls. The player reaches it through http_proxy, so requests carry
// absolute URLs and are dispatched on host and path:
//   plugins.example        the plug-in catalogue, downloads, icons and previews (Plugins.cs)
//   www.apple.com          the trailers feed, its posters and trailer media (Trailers.cs)
//   www.opensubtitles.org  the subtitle service's XML-RPC (Subtitles.cs)
//   any other host         data/media/<host>/<path>, e.g. a stream played or buffered
// Start: mono WebStandIn.exe <port> [dataDir]   (dataDir defaults to "data" beside the exe)
//        mono WebStandIn.exe --samples <dataDir> writes the sample media files (done by the build).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--samples")
            {
                SampleMedia.Write(args[1]);
                return 0;
            }
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: WebStandIn.exe <port> [dataDir] | --samples <dataDir>");
                return 2;
            }
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            WebServer server = new WebServer(data);
            server.Log = Console.Out;
            Console.WriteLine("web stand-in on 127.0.0.1:" + server.Start(port) + ", data " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>One answer: a status, a content type and either bytes or a file to send.</summary>
    public class Reply
    {
        public int Status = 200;
        public string ContentType = "application/octet-stream";
        public byte[] Body;
        public string File;

        public static Reply Text(int status, string text)
        {
            return new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }

        public static Reply Xml(byte[] body)
        {
            return new Reply { ContentType = "text/xml; charset=utf-8", Body = body };
        }

        /// <summary>The file at root/relative, or null when it is missing or would lie outside root.</summary>
        public static Reply FromFile(string root, string relative)
        {
            string full = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string path = Path.GetFullPath(Path.Combine(full, relative.TrimStart('/')));
            if (!path.StartsWith(full, StringComparison.Ordinal) || !System.IO.File.Exists(path))
                return null;
            return new Reply { File = path, ContentType = TypeOf(path) };
        }

        static string TypeOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".zip": return "application/zip";
                case ".wav": return "audio/wav";
                case ".mp3": return "audio/mpeg";
                case ".avi": return "video/x-msvideo";
                case ".mov": return "video/quicktime";
                case ".mp4": return "video/mp4";
                case ".xml": return "text/xml";
                case ".srt": case ".txt": return "text/plain";
            }
            return "application/octet-stream";
        }
    }

    public class WebServer
    {
        readonly string data;
        readonly Plugins plugins;
        readonly Trailers trailers;
        readonly Subtitles subtitles;
        TcpListener listener;

        /// <summary>Where each request is logged, if set.</summary>
        public TextWriter Log;

        public WebServer(string dataDir)
        {
            data = dataDir;
            plugins = new Plugins(Path.Combine(dataDir, "plugins"));
            trailers = new Trailers(Path.Combine(dataDir, "trailers"));
            subtitles = new Subtitles(Path.Combine(dataDir, "subtitles"));
        }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the port.</summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(delegate { Serve(c); });
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream ns = client.GetStream();
                    string[] first = ReadLine(ns).Split(' ');
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string line = ReadLine(ns); line.Length > 0; line = ReadLine(ns))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                    // A request line with fewer than three space-separated parts gets no answer at
                    // all, not even a 400 status; the connection is simply closed.
                    if (first.Length < 3)
                        return;
                    string host;
                    headers.TryGetValue("Host", out host);
                    // Through a proxy the request line holds the absolute URL; otherwise use Host.
                    Uri uri = first[1].StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                        ? new Uri(first[1]) : new Uri("http://" + host + first[1]);
                    string expect, length;
                    if (headers.TryGetValue("Expect", out expect) && expect.ToLowerInvariant() == "100-continue")
                        Write(ns, "HTTP/1.1 100 Continue\r\n\r\n");
                    // Only a Content-Length body is read: a request body sent with chunked
                    // Transfer-Encoding, which HTTP/1.1 allows, is treated as empty here.
                    byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                    for (int n = 0, r; n < body.Length; n += r)
                        if ((r = ns.Read(body, n, body.Length - n)) <= 0)
                            return;
                    Reply reply;
                    try { reply = Handle(first[0], uri, body) ?? Reply.Text(404, "not found: " + uri); }
                    catch (Exception e) { reply = Reply.Text(500, e.ToString()); }
                    if (Log != null)
                        Log.WriteLine(first[0] + " " + uri + " " + reply.Status);
                    // Range request headers are never looked at, so every answer is the whole body
                    // or file with its status, never a 206 partial reply.
                    Send(ns, reply, first[0] == "HEAD");
                }
                catch (IOException) { }
            }
        }

        Reply Handle(string method, Uri uri, byte[] body)
        {
            string host = uri.Host.ToLowerInvariant();
            string path = Uri.UnescapeDataString(uri.AbsolutePath);
            if (host == "plugins.example")
                return plugins.Handle(path, uri.Query);
            if (host == "www.apple.com" && path.StartsWith("/trailers/"))
                return trailers.Handle(path);
            if (host == "www.opensubtitles.org" && path == "/xml-rpc")
                return method == "POST" ? subtitles.Call(body) : Reply.Text(405, "XML-RPC takes POST");
            return Reply.FromFile(Path.Combine(data, "media"), host + path);
        }

        static void Send(Stream s, Reply r, bool headOnly)
        {
            long length = r.File != null ? new FileInfo(r.File).Length : r.Body.Length;
            // Any status other than 200, 404 and 405 goes out with the reason phrase Error, so a
            // 500 is sent as "500 Error" rather than HTTP's usual Internal Server Error.
            string reason = r.Status == 200 ? "OK" : r.Status == 404 ? "Not Found" : r.Status == 405 ? "Method Not Allowed" : "Error";
            Write(s, "HTTP/1.1 " + r.Status + " " + reason + "\r\nContent-Type: " + r.ContentType
                + "\r\nContent-Length: " + length + "\r\nConnection: close\r\n\r\n");
            if (headOnly)
                return;
            if (r.File == null)
                s.Write(r.Body, 0, r.Body.Length);
            else
                using (FileStream f = System.IO.File.OpenRead(r.File))
                    f.CopyTo(s);
            s.Flush();
        }

        static void Write(Stream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            for (int b = s.ReadByte(); b >= 0 && b != '\n'; b = s.ReadByte())
                if (b != '\r')
                    sb.Append((char)b);
            return sb.ToString();
        }
    }
}
