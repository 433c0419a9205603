// Stands in for the Unity engine's legacy web requests (UnityEngine.WWW, WWWForm) and asset bundles (AssetBundle,
// AssetBundleRequest). WWW does real HTTP through one shared HttpClient: the constructor starts a GET (or a POST
// when a form or body is given) that runs in the background; isDone turns true when the response (or failure) is
// in, and `yield return www` waits for it in a coroutine. Reading a result before it is done waits for it.
// error is null on success, "<code> <reason>" for an HTTP error status, or the failure's message.
// A file:// URL reads the local file instead.
// An asset bundle cannot be read here: the bundle of a successful LoadFromCacheOrDownload holds no assets, and
// LoadAssetAsync completes at once with a null asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        // The fields url-encoded as name=value pairs joined with '&'.
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> field in m_fields)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(WWW.EscapeURL(field.Key)).Append('=').Append(WWW.EscapeURL(field.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        private readonly Task m_task;
        private readonly bool m_cacheBundle;
        private byte[] m_bytes = new byte[0];
        private string m_error;
        private Texture2D m_texture;
        private AssetBundle m_assetBundle;

        public WWW(string url) : this(url, null, null, false)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, false)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null, false)
        {
        }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers, bool cacheBundle)
        {
            this.url = url;
            m_cacheBundle = cacheBundle;
            Uri uri;
            m_task = Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile ? ReadFile(uri.LocalPath) : Send(postData, headers);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, null, null, true);
        }

        private async Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (request.Content != null && header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(header.Key);
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = string.Format("{0} {1}", (int) response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
            if (m_error == null && m_cacheBundle)
            {
                Caching.MarkCached(url);
            }
        }

        // A file:// URL reads the local file, as the engine's WWW does.
        private async Task ReadFile(string path)
        {
            try
            {
                m_bytes = await File.ReadAllBytesAsync(path).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
        }

        private void Wait()
        {
            m_task.Wait();
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_task.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get
            {
                Wait();
                return m_error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return m_bytes;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // A new texture of the downloaded PNG or JPEG image, or null when the body is not one.
        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(bytes))
                    {
                        m_texture = t;
                    }
                }
                return m_texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_assetBundle == null && error == null)
                {
                    m_assetBundle = new AssetBundle { name = url };
                }
                return m_assetBundle;
            }
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public override bool isDone
        {
            get { return true; }
        }

        public Object asset
        {
            get { return null; }
        }
    }
}
