// The part the stand-ins for the game's servers share (it stands in for no server itself): an HTTP listener on a free
// port of 127.0.0.1 that hands each request to Answer.
using System;
using System.Net;
using System.Net.Sockets;

namespace Servers
{
    public abstract class LocalHttpStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Url { get; private set; }

        protected LocalHttpStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        protected abstract void Answer(HttpListenerContext context);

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
            Answer(context);
        }

        public virtual void Dispose()
        {
            _listener.Close();
        }
    }
}
