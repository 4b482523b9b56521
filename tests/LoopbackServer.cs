/*
 * Stands in for an HTTP server in tests: it takes exactly one request on a background task,
 * records its path, headers and body, then answers with the fixed status and reply. Dispose waits
 * for that request and then closes the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// Answers one POST on a free loopback port with the given status and body, and keeps what
    /// arrived.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Task _serving;

        public string BaseUrl { get; }
        public string Path { get; private set; }
        public string Body { get; private set; }
        public WebHeaderCollection Headers { get; private set; }

        /// <summary>
        /// FreePort binds port 0 so the system picks an unused port, then releases it for the
        /// listener.
        /// </summary>
        public LoopbackServer(int status, string reply) : this(status, reply, $"http://localhost:{FreePort()}")
        {
        }

        public LoopbackServer(int status, string reply, string baseUrl)
        {
            BaseUrl = baseUrl;
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            // Only one GetContext call is made, so a second request gets no answer.
            _serving = Task.Run(() =>
            {
                var context = _listener.GetContext();
                Path = context.Request.Url.AbsolutePath;
                // Path, Headers and Body are set before the response is written, so a caller that
                // has its reply can read them.
                Headers = (WebHeaderCollection)context.Request.Headers;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    Body = reader.ReadToEnd();
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                // The status is set before the first write to the body.
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            // Waits at most five seconds for the single request; closing the listener also
            // releases a GetContext that is still waiting.
            _serving.Wait(5000);
            _listener.Close();
        }
    }
}
