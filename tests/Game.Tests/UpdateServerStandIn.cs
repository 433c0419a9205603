// Stand-in for the game's update server, started by the tests: a small HTTP listener on 127.0.0.1. It answers the
// request ApplicationUpdateController sends (GET <server>checkVersion?platform=...&version=...) with the structure
// ApplicationUpdateServerResponce parses: {"data": {"_id", "platform", "version", "changes": {"en", "ru"}}}, where
// version is the latest version the test gives. Every request's path and query are kept in Requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace Game.Tests
{
    public class UpdateServerStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public readonly List<string> Requests = new List<string>();
        public string LatestVersion;
        public string Url { get; private set; }

        public UpdateServerStandIn(string latestVersion)
        {
            LatestVersion = latestVersion;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            lock (Requests)
            {
                Requests.Add(context.Request.Url.PathAndQuery);
            }
            if (context.Request.Url.AbsolutePath != "/checkVersion")
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            string body = JsonConvert.SerializeObject(new
            {
                data = new
                {
                    _id = "1",
                    platform = context.Request.QueryString["platform"],
                    version = LatestVersion,
                    changes = new { en = "What is new in " + LatestVersion, ru = "Что нового в " + LatestVersion }
                }
            });
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
