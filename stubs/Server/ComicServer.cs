// Stand-in for the comic web service's host (api.comicreader.example): a small HTTP/1.1 server on
// 127.0.0.1 over a raw TcpListener, one request per connection, answering from ComicData through
// ComicService. Root is the address to give the app as WELDELIA_SERVICE_ROOT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WeldeLia.Server
{
    public sealed class ComicServer : IDisposable
    {
        private readonly int port;
        private TcpListener listener;
        private ComicService service;
        private bool running;

        /// <param name="port">0 takes any free port.</param>
        public ComicServer(int port = 0)
        {
            Data = new ComicData();
            // Bound here so that Root is known before Start.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Root = "http://127.0.0.1:" + this.port + "/";
            service = new ComicService(Data, Root);
        }

        /// <summary>e.g. "http://127.0.0.1:54321/", with the trailing slash.</summary>
        public string Root { get; }

        /// <summary>The in-memory data set; lock it when changing it while requests may run.</summary>
        public ComicData Data { get; }

        public void Start()
        {
            lock (this)
            {
                if (running) return;
                if (listener == null)
                {
                    listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                }
                running = true;
                var l = listener;
                Task.Run(() => AcceptLoop(l));
            }
        }

        public void Stop()
        {
            lock (this)
            {
                running = false;
                listener?.Stop();
                listener = null;
            }
        }

        public void Dispose() => Stop();

        private async Task AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try { client = await l.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch { return; } // stopped
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 15000;
                    client.SendTimeout = 15000;
                    var stream = client.GetStream();
                    var input = new Input(stream);

                    var requestLine = input.ReadLine();
                    if (string.IsNullOrEmpty(requestLine)) return;
                    var parts = requestLine.Split(' ');
                    if (parts.Length < 2) { Write(stream, "GET", new Answer { Status = 400 }); return; }
                    var method = parts[0].ToUpperInvariant();
                    var target = parts[1];

                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string line;
                    while (!string.IsNullOrEmpty(line = input.ReadLine()))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }

                    byte[] body = ReadBody(input, stream, headers);

                    // Absolute-form target: keep the path and query only.
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        int slash = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
                        target = slash < 0 ? "/" : target.Substring(slash);
                    }
                    int hash = target.IndexOf('#');
                    if (hash >= 0) target = target.Substring(0, hash);
                    int q = target.IndexOf('?');
                    var path = q < 0 ? target : target.Substring(0, q);
                    var query = Values.Parse(q < 0 ? string.Empty : target.Substring(q + 1), plusIsSpace: false);
                    var form = headers.TryGetValue("Content-Type", out var ct) && ct.IndexOf("x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) >= 0
                               || body.Length > 0 && Array.IndexOf(body, (byte)'=') >= 0 && Array.IndexOf(body, (byte)'<') < 0
                        ? Values.Parse(Encoding.UTF8.GetString(body), plusIsSpace: true)
                        : new Values();

                    Answer answer;
                    try
                    {
                        lock (Data) answer = service.Handle(path, query, form, headers);
                    }
                    catch (Exception e)
                    {
                        answer = new Answer { Status = 500, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(e.ToString()) };
                    }
                    Write(stream, method, answer);
                }
                catch (IOException) { }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }
        }

        private static byte[] ReadBody(Input input, Stream stream, Dictionary<string, string> headers)
        {
            bool chunked = headers.TryGetValue("Transfer-Encoding", out var te) && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0;
            int length = headers.TryGetValue("Content-Length", out var cl) && int.TryParse(cl, out var n) ? n : 0;
            if (!chunked && length <= 0) return new byte[0];

            if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                var cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(cont, 0, cont.Length);
            }

            if (!chunked) return input.ReadExact(length);

            var all = new MemoryStream();
            while (true)
            {
                var sizeLine = input.ReadLine() ?? "0";
                int semi = sizeLine.IndexOf(';');
                int size = Convert.ToInt32((semi < 0 ? sizeLine : sizeLine.Substring(0, semi)).Trim(), 16);
                if (size == 0)
                {
                    while (!string.IsNullOrEmpty(input.ReadLine())) { } // trailers
                    return all.ToArray();
                }
                var chunk = input.ReadExact(size);
                all.Write(chunk, 0, chunk.Length);
                input.ReadLine();
            }
        }

        private static void Write(Stream stream, string method, Answer answer)
        {
            var head = "HTTP/1.1 " + answer.Status + " " + Reason(answer.Status) + "\r\n"
                + "Content-Type: " + answer.ContentType + "\r\n"
                + "Content-Length: " + answer.Body.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            var bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            if (method != "HEAD") stream.Write(answer.Body, 0, answer.Body.Length);
            stream.Flush();
        }

        private static string Reason(int status) =>
            status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 404 ? "Not Found" : "Internal Server Error";

        /// <summary>Buffered reading of lines and bytes from the connection.</summary>
        private sealed class Input
        {
            private readonly Stream stream;
            private readonly byte[] buffer = new byte[8192];
            private int pos, len;

            public Input(Stream stream) { this.stream = stream; }

            private int ReadByte()
            {
                if (pos == len)
                {
                    len = stream.Read(buffer, 0, buffer.Length);
                    pos = 0;
                    if (len <= 0) { len = 0; return -1; }
                }
                return buffer[pos++];
            }

            /// <summary>A line without its CR LF, decoded as UTF-8; null at the end of the stream.</summary>
            public string ReadLine()
            {
                var bytes = new List<byte>();
                int b;
                while ((b = ReadByte()) >= 0 && b != '\n') bytes.Add((byte)b);
                if (b < 0 && bytes.Count == 0) return null;
                if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r') bytes.RemoveAt(bytes.Count - 1);
                return Encoding.UTF8.GetString(bytes.ToArray());
            }

            public byte[] ReadExact(int count)
            {
                var result = new byte[count];
                int got = 0;
                while (got < count)
                {
                    if (pos < len)
                    {
                        int n = Math.Min(count - got, len - pos);
                        Buffer.BlockCopy(buffer, pos, result, got, n);
                        pos += n;
                        got += n;
                    }
                    else
                    {
                        int n = stream.Read(result, got, count - got);
                        if (n <= 0) throw new IOException("connection closed in the body");
                        got += n;
                    }
                }
                return result;
            }
        }
    }
}
