// The game's own code, written from its callers: VkAdapter, OkAdapter and FbAdapter derive from it and
// override its calls; SocialAdapterSelector creates one per network and forwards to it.
using System;
using System.Collections;
using Configs.SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// What every network adapter shares: the app credentials, the signed-in token and user, the
    /// cached profile, web requests with a timeout and the login web view. The calls a network does
    /// not support answer nothing.
    /// </summary>
    public abstract class SocialNetworkAdapter
    {
        public bool IsLogined { get; protected set; }

        protected string _accessToken;
        protected string _userId;
        protected string _appId;
        protected string _appKey;
        protected string _scope;
        protected SocialProfile _userProfile;

        private float _timeout;
        private WebViewObject _webViewObject;

        public abstract SocialNetworkId SocialNetworkId { get; }

        /// <summary>
        /// Must run before any request: the timeout and the app credentials are read from here.
        /// </summary>
        public virtual void Initialize(SocialNetworkConfig data, float timeout)
        {
            _appId = data.AppId;
            _appKey = data.AppKey;
            _scope = data.LoginPermissions;
            _timeout = timeout;
        }

        public virtual void Dispose()
        {
        }

        public virtual void Login(Action<LoginResponse> callback)
        {
        }

        public virtual void LoginForce(Action<LoginResponse> callback)
        {
        }

        public virtual void Logout(Action<Response> callback)
        {
        }

        public virtual void CheckToken(string accessToken, string userId, Action<Response> callback)
        {
        }

        public virtual void PostWall(PostWallData post, Action<Response> callback)
        {
        }

        public virtual void Invite(InviteData invite, Action<Response> callback)
        {
        }

        public virtual void AppRequest(InviteData requestData, Action<Response> callback)
        {
        }

        public virtual void GetFriends(Action<FriendsResponse> callback)
        {
        }

        public virtual void GetAppFriends(Action<FriendsResponse> callback)
        {
        }

        public virtual void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
        }

        /// <summary>
        /// The current sign-in: token and user id are empty until a login or a restored session sets
        /// them.
        /// </summary>
        public virtual LoginResponse GetAuthData()
        {
            return new LoginResponse { AccessToken = _accessToken, UserId = _userId };
        }

        /// <summary>
        /// The profile cached by the last token check or profile load, or null before either succeeds.
        /// </summary>
        public SocialProfile GetUserProfile()
        {
            return _userProfile;
        }

        public virtual void ClearLoginData()
        {
        }

        /// <summary>
        /// Runs the request as a coroutine, so the callback fires on a later frame.
        /// </summary>
        protected void StartWebRequest(HttpRequest request, Action<HttpResponse> callback)
        {
            CoExecuteRequest(request, callback).Execute(ExecutingSpace.Global);
        }

        private IEnumerator CoExecuteRequest(HttpRequest request, Action<HttpResponse> callback)
        {
            var www = request.Form != null ? new WWW(request.Url, request.Form) : new WWW(request.Url);
            float timer = 0;
            while (timer < _timeout && !www.isDone)
            {
                timer += Time.deltaTime;
                yield return null;
            }
            var response = new HttpResponse();
            // A request still running at the deadline is a timeout, and its WWW is not handed on.
            if (www.isDone)
            {
                response.www = www;
                response.Type = string.IsNullOrEmpty(www.error) ? HttpResponseType.Success : HttpResponseType.Error;
            }
            else
            {
                response.Type = HttpResponseType.Timeout;
            }
            callback(response);
        }

        /// <summary>
        /// Maps a transport result onto the response codes; the text holds the body, the error or
        /// "Timeout".
        /// </summary>
        protected Response GetBaseResponeFromHttp(HttpResponse httpResponse)
        {
            var result = new Response();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    result.Code = Response.RESULT_STATUS_OK;
                    result.Text = httpResponse.www.text;
                    break;
                case HttpResponseType.Timeout:
                    result.Code = Response.RESULT_STATUS_TIMEOUT;
                    result.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    result.Code = Response.RESULT_STATUS_FAILURE;
                    result.Text = httpResponse.www.error;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Saved login data is kept as plain JSON: these return the input unchanged.
        /// </summary>
        protected string Encrypt(string input)
        {
            return input;
        }

        protected string Decrypt(string input)
        {
            return input;
        }

        protected void CreateWebView(string url, SocialNetworkId socialNetworkType, Action<string> callback)
        {
            CreateWebView(url, null, socialNetworkType, callback);
        }

        /// <summary>
        /// Opens the network's page in a web view; while one is open, further calls do nothing.
        /// </summary>
        protected void CreateWebView(string url, string redirectUrl, SocialNetworkId socialNetworkType, Action<string> callback)
        {
            if (_webViewObject != null)
            {
                return;
            }
            Log.Info(url, LogContext.SocialNetworks);
            _webViewObject = new GameObject("WebView").AddComponent<WebViewObject>();
            _webViewObject.Init(callback);
            if (redirectUrl == null)
            {
                _webViewObject.LoadURL(url);
            }
            else
            {
                _webViewObject.LoadURLRedirect(redirectUrl, url);
            }
        }

        /// <summary>
        /// Clears the web view's cookies; does nothing while a web view is open.
        /// </summary>
        protected void ResetCookes(Action callback)
        {
            if (_webViewObject != null)
            {
                return;
            }
            _webViewObject = new GameObject("WebView").AddComponent<WebViewObject>();
            _webViewObject.Init();
            _webViewObject.ResetCookies(callback);
        }
    }
}
