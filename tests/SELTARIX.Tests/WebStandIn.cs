/*
 * Starts one server over data/web on first use and sends all of .NET's default HTTP traffic
 * through it. Tests read Server to make sure it runs before they send requests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using StandIn;

namespace SELTARIX.Tests
{
    /// <summary>
    /// Starts the web stand-in once, in-process, over data/web, and points .NET's proxy setting at it.
    /// </summary>
    public static class WebStandIn
    {
        /// <summary>
        /// Lazy's default mode runs the factory only once even when test classes start in parallel,
        /// so there is only one server and one proxy.
        /// </summary>
        private static readonly Lazy<StandInServer> _server = new Lazy<StandInServer>(() =>
        {
            var server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "data", "web"));
            server.CertificateFile = Environment.GetEnvironmentVariable("SSL_CERT_FILE") ?? server.CertificateFile;
            // After start, the port is read back from Port rather than assumed.
            server.Start(0);
            var proxy = new WebProxy("http://127.0.0.1:" + server.Port);
            // Both the HttpClient default and the older WebRequest default are set, so code using
            // either stack goes through the server.
            HttpClient.DefaultProxy = proxy;
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
            return server;
        });

        public static StandInServer Server => _server.Value;
    }
}
