// Stand-in for the game's update server, started by the tests and by Program: a small HTTP listener on 127.0.0.1. It
// answers the request ApplicationUpdateController sends (GET <server>checkVersion?platform=...&version=...) with the
// structure ApplicationUpdateServerResponce parses: {"data": {"_id", "platform", "version", "changes": {"en", "ru"}}},
// where version is the latest version the test or the command line gives. Every request's path and query are kept in
// Requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace Servers
{
    public class UpdateServerStandIn : LocalHttpStandIn
    {
        public readonly List<string> Requests = new List<string>();
        public string LatestVersion;

        public UpdateServerStandIn(string latestVersion)
        {
            LatestVersion = latestVersion;
        }

        protected override void Answer(HttpListenerContext context)
        {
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
    }
}
