/*
 * Serves an HttpListener on a free loopback port from a background thread and drives WebClientUtil
 * and MyWebClient against it. /login sets a session cookie, /whoami echoes the Cookie header or
 * "nobody", and any other path returns fixed UTF-8 text with Chinese characters.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Utils;
using Xunit;

namespace Tests.Utils
{
    /// <summary>
    /// WebClientUtil and MyWebClient against a small HTTP server on 127.0.0.1.
    /// </summary>
    public class WebClientTests : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _url;

        public WebClientTests()
        {
            // Port 0 makes the system pick a free port, which is read back and freed for
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(_url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener in Dispose makes GetContext throw, which ends this thread.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                if (context.Request.Url.AbsolutePath == "/login")
                {
                    context.Response.Headers.Add("Set-Cookie", "session=abc; Path=/");
                    body = "ok";
                }
                else if (context.Request.Url.AbsolutePath == "/whoami")
                    body = context.Request.Headers["Cookie"] ?? "nobody";
                else
                    body = "标签 label";
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it and ends the request.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        [Fact]
        public void DownloadsTextAndFiles()
        {
            Assert.Equal("标签 label", WebClientUtil.Download(_url + "text"));
            var file = Path.GetTempFileName();
            WebClientUtil.DownloadFile(_url + "text", file);
            // Reading back as UTF-8 checks that DownloadFile kept the server's bytes intact.
            Assert.Equal("标签 label", File.ReadAllText(file, Encoding.UTF8));
            File.Delete(file);
        }

        [Fact]
        public void MyWebClientKeepsCookiesAcrossRequests()
        {
            // The cookie container lives across requests, so the cookie from /login is sent with
            // the next /whoami.
            using (var client = new MyWebClient(new CookieContainer()))
            {
                Assert.Equal("nobody", client.DownloadString(_url + "whoami"));
                client.DownloadString(_url + "login");
                Assert.Equal("session=abc", client.DownloadString(_url + "whoami"));
            }
            // Without a container, the first request to /whoami sees no cookie.
            using (var client = new MyWebClient())
                Assert.Equal("nobody", client.DownloadString(_url + "whoami"));
        }
    }
}
