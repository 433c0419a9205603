// Stand-in for the cross-promotion server and its banner CDN, started by the tests and by Program: a small HTTP
// listener on 127.0.0.1 (CROSSPROMO_SERVER_URL = <url>v1). The banner list answers one banner of the format the game
// asks for, whose image (a 1x1 PNG) the same listener serves. Every request's path is kept in Requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public sealed class CrossPromoServerStandIn : LocalHttpStandIn
    {
        public readonly List<string> Requests = new List<string>();

        protected override void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            lock (Requests)
            {
                Requests.Add(path);
            }
            byte[] body = path == "/banners/1.png"
                ? Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==")
                : Encoding.UTF8.GetBytes(new JObject
                {
                    ["ClientInfo"] = new JObject { ["CDNBaseUrl"] = Url.Substring("http:".Length).TrimEnd('/') },
                    ["Banners"] = JArray.Parse("[{'ID': 1, 'Weight': 1, 'ProjectSlug': 'other-game', 'Url': 'https://store.example/other-game', " +
                        "'CustomSchemeUrl': 'com.example.other', 'StatsSendShow': false, 'Format': {'Code': 'mobile-popup-portrait-960', 'Width': 1, 'Height': 1}, " +
                        "'DisplayInfo': {'path': '/banners/1.png'}}]")
                }.ToString());
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
