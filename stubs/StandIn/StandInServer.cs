// Stand-in for the web: an HTTP proxy on 127.0.0.1 that plays the video sites (and, through its
// handlers, the maker's service). It answers from files: http://HOST/PATH?QUERY reads
// FOLDER/HOST/PATH?QUERY, else FOLDER/HOST/PATH (a path ending in / reads index.html), else 404.
// CONNECT is answered by terminating TLS with a self-signed certificate made at start for every
// host folder, written as PEM to CertificateFile (trusted by a client whose SSL_CERT_FILE names it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace StandIn
{
    public class StandInRequest
    {
        public string Method { get; set; }
        public Uri Url { get; set; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body { get; set; }
        /// <summary>PATH?QUERY as the client sent it.</summary>
        public string PathAndQuery { get; set; }
    }

    public class StandInResponse
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "text/plain; charset=utf-8";
        public byte[] Body { get; set; } = new byte[0];
        public string ContentRange { get; set; }
    }

    public class StandInServer
    {
        private TcpListener _listener;
        private X509Certificate2 _certificate;

        public StandInServer(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Handlers[VideoPlexHandler.HOST] = new VideoPlexHandler(this).Answer;
        }

        public string Folder { get; private set; }

        public int Port { get; private set; }

        public string CertificateFile { get; set; } = Path.Combine(Path.GetTempPath(), "seltarix-standin.pem");

        /// <summary>
        /// Hosts answered by code instead of the file rules.
        /// </summary>
        public Dictionary<string, Func<StandInRequest, StandInResponse>> Handlers { get; } =
            new Dictionary<string, Func<StandInRequest, StandInResponse>>(StringComparer.OrdinalIgnoreCase);

        public void Start(int port)
        {
            var hosts = Directory.GetDirectories(Folder).Select(Path.GetFileName).Concat(Handlers.Keys);
            _certificate = CreateCertificate(hosts);
            File.WriteAllText(CertificateFile, _certificate.ExportCertificatePem());

            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private static X509Certificate2 CreateCertificate(IEnumerable<string> hosts)
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=Stand-in", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                foreach (var host in hosts.Distinct())
                {
                    names.AddDnsName(host);
                }
                request.CertificateExtensions.Add(names.Build());
                var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
                return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
            }
        }

        private void Accept()
        {
            while (true)
            {
                var client = _listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream stream = client.GetStream();
                    var request = ReadRequest(stream);
                    if (request == null)
                    {
                        return;
                    }

                    string scheme = "http";
                    string host = null;
                    if (request.Method == "CONNECT")
                    {
                        host = request.PathAndQuery.Split(':')[0];
                        Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                        var ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(_certificate);
                        stream = ssl;
                        request = ReadRequest(stream);
                        if (request == null)
                        {
                            return;
                        }
                        scheme = "https";
                    }

                    string target = request.PathAndQuery;
                    int schemeEnd = target.IndexOf("://", StringComparison.Ordinal);
                    if (schemeEnd > 0)
                    {
                        int pathStart = target.IndexOf('/', schemeEnd + 3);
                        host = target.Substring(schemeEnd + 3, (pathStart < 0 ? target.Length : pathStart) - schemeEnd - 3);
                        target = pathStart < 0 ? "/" : target.Substring(pathStart);
                    }
                    host = (host ?? request.Headers.GetValueOrDefault("Host", "")).Split(':')[0];
                    request.PathAndQuery = target;
                    request.Url = new Uri(scheme + "://" + host + target);

                    Respond(stream, Answer(request));
                    stream.Flush();
                }
            }
            catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException)
            {
                // The client went away.
            }
        }

        private StandInResponse Answer(StandInRequest request)
        {
            Func<StandInRequest, StandInResponse> handler;
            if (Handlers.TryGetValue(request.Url.Host, out handler))
            {
                return handler(request);
            }

            string file = FindFile(request.Url.Host, request.PathAndQuery);
            if (file == null)
            {
                return new StandInResponse { Status = 404, Body = Encoding.UTF8.GetBytes("not found") };
            }

            var body = File.ReadAllBytes(file);
            var response = new StandInResponse { ContentType = GetContentType(file), Body = body };
            string range;
            if (request.Headers.TryGetValue("Range", out range) && range.StartsWith("bytes="))
            {
                var bounds = range.Substring(6).Split('-');
                long first = long.Parse(bounds[0]);
                long last = bounds[1].Length == 0 ? body.Length - 1 : Math.Min(long.Parse(bounds[1]), body.Length - 1);
                if (first > last)
                {
                    return new StandInResponse { Status = 416, ContentRange = "bytes */" + body.Length };
                }
                response.Status = 206;
                response.ContentRange = string.Format("bytes {0}-{1}/{2}", first, last, body.Length);
                response.Body = body.Skip((int)first).Take((int)(last - first + 1)).ToArray();
            }
            return response;
        }

        /// <summary>
        /// FOLDER/HOST/PATH?QUERY if it exists, else FOLDER/HOST/PATH (index.html for a path ending
        /// in /), else null.
        /// </summary>
        public string FindFile(string host, string pathAndQuery)
        {
            string root = Path.Combine(Folder, host);
            string withQuery = root + pathAndQuery;
            if (pathAndQuery.Contains('?') && File.Exists(withQuery))
            {
                return withQuery;
            }

            string path = root + pathAndQuery.Split('?')[0];
            if (path.EndsWith("/"))
            {
                path += "index.html";
            }
            return File.Exists(path) ? path : null;
        }

        private static string GetContentType(string file)
        {
            switch (Path.GetExtension(file.Split('?')[0]).ToLowerInvariant())
            {
                case ".json":
                    return "application/json; charset=utf-8";
                case ".js":
                    return "text/javascript; charset=utf-8";
                case ".mp4":
                    return "video/mp4";
                default:
                    return "text/html; charset=utf-8";
            }
        }

        private static StandInRequest ReadRequest(Stream stream)
        {
            var head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                head.Add((byte)b);
            }

            var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            var first = lines[0].Split(' ');
            var request = new StandInRequest { Method = first[0], PathAndQuery = first[1] };
            foreach (var line in lines.Skip(1).Where(l => l.Contains(':')))
            {
                int colon = line.IndexOf(':');
                request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            string length;
            request.Body = new byte[request.Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
            int read = 0;
            while (read < request.Body.Length)
            {
                int n = stream.Read(request.Body, read, request.Body.Length - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return request;
        }

        private static void Respond(Stream stream, StandInResponse response)
        {
            var head = new StringBuilder();
            head.AppendFormat("HTTP/1.1 {0} {1}\r\n", response.Status, response.Status < 400 ? "OK" : "Error");
            head.AppendFormat("Content-Type: {0}\r\nContent-Length: {1}\r\nConnection: close\r\n", response.ContentType, response.Body.Length);
            if (response.ContentRange != null)
            {
                head.AppendFormat("Content-Range: {0}\r\n", response.ContentRange);
            }
            head.Append("\r\n");
            Write(stream, Encoding.ASCII.GetBytes(head.ToString()));
            Write(stream, response.Body);
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
