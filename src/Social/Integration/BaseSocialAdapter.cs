/*
 * Base for social network adapters. Init stores the app id, key, login scope and timeout, and the
 * public operations are virtual no-ops that subclasses override, each reporting through a
 * callback. Subclasses send HTTP calls through StartWebRequest, which polls a WWW request in a
 * coroutine and hands back a Success, Error or Timeout HttpResponse. GetBaseResponeFromHttp turns
 * that response into a BaseResponse code and text. Login state lives in the protected token, user
 * id and profile fields, which GetAuthData and GetUserProfile read back. The web view helpers
 * create one WebViewObject on demand and do nothing once it exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using JsonObject;
using IntegrationData.HttpUtils;


namespace Social.Integration
{
    /// <summary>
    /// Integration.
    /// </summary>
    public abstract class BaseSocialAdapter
    {
        /// <summary>
        /// Only subclasses set this; nothing in the base changes it.
        /// </summary>
        public bool IsLogined { get; protected set; }
        #region Constant
        /// <summary>
        /// Seconds a request may run before it is reported as Timeout. It is set by Init and is
        /// zero until then, so a request made before Init skips polling and reports Timeout unless
        /// it is already done.
        /// </summary>
        private float _timeout;
        /// <summary>
        /// The access token.
        /// </summary>
        protected string _accessToken;
        /// <summary>
        /// The user identifier.
        /// </summary>
        protected string _userID;
        /// <summary>
        /// The _scope.
        /// </summary>
        protected string _scope;
        /// <summary>
        /// The _app identifier.
        /// </summary>
        protected string _appId;
        /// <summary>
        /// The _app key.
        /// </summary>
        protected string _appKey;

        /// <summary>
        /// Created lazily by CreateWebView and ResetCookes. While it is non-null, further calls to
        /// those helpers do nothing.
        /// </summary>
        protected WebViewObject _webviewobject;

        /// <summary>
        /// Filled by subclasses after a profile fetch or token check. It is null until then and is
        /// returned as is by GetUserProfile().
        /// </summary>
        protected SocialProfile _userProfile;
        #endregion

        public BaseSocialAdapter():base()
        {

        }

        /// <summary>
        /// Init the adapter with the specified app data and timeout.
        /// </summary>
        /// <param name="data">App data.</param>
        /// <param name="timeout">Timeout.</param>
        public virtual void Init(SocialNetworkAppData data,float timeout)
        {
            // Init must run before any request, because the scope and timeout used later are read
            // from these fields.
            this._appId = data.AppId;
            this._appKey = data.AppKey;
            this._scope = data.LoginPermissions;
            this._timeout = timeout;
        }
        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public virtual void Dispose()
        {
        }
        /// <summary>
        /// Login the specified callback.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public virtual void Login(Action<LoginResponse> callback)
        {
        }

        public virtual void LoginForce(Action<LoginResponse> callback)
        {
        }
        /// <summary>
        /// Logout the specified callback.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public virtual void Logout(Action<BaseResponse> callback)
        {
        }

        public virtual void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
        {
        }
        /// <summary>
        /// Posts the wall.
        /// </summary>
        /// <param name="post">Post.</param>
        /// <param name="callback">Callback.</param>
        public virtual void PostWall(PostWallData post, Action<BaseResponse> callback)
        {
        }

        public virtual void Invite(InviteData invite, Action<BaseResponse> callback)
        {
        }

        public virtual void AppRequset(InviteData requestData, Action<BaseResponse> callback)
        {
        }
        /// <summary>
        /// Gets the friends.
        /// </summary>
        /// <param name="options">Options.</param>
        /// <param name="callback">Callback.</param>
        public virtual void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
        {
        }
        /// <summary>
        /// Gets the user profile.
        /// </summary>
        /// <param name="options">Options.</param>
        /// <param name="callback">Callback.</param>
        public virtual void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {

        }
        /// <summary>
        /// Gets the auth data.
        /// </summary>
        /// <returns>The auth data.</returns>
        public virtual LoginResponse GetAuthData()
        {
            // Snapshot of the current login fields, with the app key reported as SecretKey.
            // Subclasses add the network type.
            return new LoginResponse() { AccessToken = this._accessToken, UserId = this._userID, SecretKey = this._appKey, AppId = this._appId };
        }

        #region Web Request

		protected void StartWebRequest(HttpRequest data, Action<HttpResponse> callback)
		{
            // The callback is invoked when the HttpRequest enumerator finishes, with the response
            // built there.
            CoroutineExtensions.Execute(this.HttpRequest(data, callback));
		}

        private IEnumerator HttpRequest(HttpRequest data, Action<HttpResponse> callback)
        {
            float timer = 0;
            WWW www = null;
            // The request kind follows the first field that is set: Form sends a form POST,
            // PostData sends a raw POST, and otherwise a GET is sent.
            if (data.Form != null)
            {
                // Only the URL without its query string and the form body length are logged, not
                // the body itself.
                string test=System.Text.Encoding.UTF8.GetString(data.Form.data);
                Log.Info((data.Url ?? string.Empty).Split('?')[0]+" "+test.Length, LogContext.Default);
                www = new UnityEngine.WWW(data.Url, data.Form);
            }
            else if(data.PostData!=null)
            {
                www = new UnityEngine.WWW(data.Url, data.PostData);
            }
            else
            {
                www = new UnityEngine.WWW(data.Url);
            }
            // Polls every 0.3 seconds. With a 10 second timeout, an unfinished request stops after
            // 34 polls, when the timer reaches about 10.2.
            while (timer < _timeout && !www.isDone)
            {
                timer += 0.3f;
                yield return new WaitForSeconds(0.3f);
            }
            var response = new HttpResponse();

            // A finished request counts as Success only when its error is empty. An unfinished one
            // gets Timeout and no www, so handlers must not read www for Timeout.
            if (www.isDone)
            {
                response.www = www;
                if (string.IsNullOrEmpty(www.error))
                    response.Type = HttpResponseType.Success;
                else
                    response.Type = HttpResponseType.Error;
            }
            else
                response.Type = HttpResponseType.Timeout;
            callback(response);
        }

        #endregion

        protected string Encrypt(string input)
        {
            return input;
        }

        protected string Decrypt(string input)
        {
            return input;
        }

        protected void CreateWebView(string loadUrl, SocialNetworkType type, Action<string> callback)
        {
            // Only one web view exists at a time. If one already exists, this call does nothing
            // and the callback is not registered.
            if (_webviewobject == null)
            {
                Log.Info(loadUrl, LogContext.Default);
                GameObject go = new GameObject("WebView");
                this._webviewobject = go.AddComponent<WebViewObject>();
                this._webviewobject.Init(callback);

                // Both overloads always set the request type to Login.
                this._webviewobject.SetRequestType(type, SocialNetworkRequset.Login);
                this._webviewobject.LoadURL(loadUrl);
            }
        }

        protected void CreateWebView(string loadUrl,string redirectUrl, SocialNetworkType type, Action<string> callback)
        {
            if (_webviewobject == null)
            {
                GameObject go = new GameObject("WebView");
                this._webviewobject = go.AddComponent<WebViewObject>();
                this._webviewobject.Init(callback);
            
                this._webviewobject.SetRequestType(type, SocialNetworkRequset.Login);
                // Unlike the other overload, the page is loaded through LoadURLRedirect, with the
                // redirect URL passed first, and the URL is logged after loading starts.
                this._webviewobject.LoadURLRedirect(redirectUrl,loadUrl);

                Log.Info(loadUrl, LogContext.Default);
            }
        }

        protected void ResetCookes(Action callback)
        {
            if (_webviewobject == null)
            {
                GameObject go = new GameObject("WebView");
                this._webviewobject = go.AddComponent<WebViewObject>();
                // The view is initialized without a callback, and the given callback goes to
                // ResetCookies instead.
                this._webviewobject.Init();
                this._webviewobject.ResetCookies(callback);
            }
        }

        /// <summary>
        /// Maps the response type to a code. Success gives CODE_SUCCESS with the body text, Timeout
        /// gives CODE_TIMEOUT with "Timeout", and Error gives CODE_HTTP_ERROR with the error text.
        /// Any other type leaves Code at 0 (UNKNOWN_ERROR) and Text at null.
        /// </summary>
        protected BaseResponse GetBaseResponeFromHttp(HttpResponse httpResponse)
        {
            var result = new BaseResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    result.Code = BaseResponse.CODE_SUCCESS;
                    result.Text = httpResponse.www.text;
                    break;
                case HttpResponseType.Timeout:
                    result.Code = BaseResponse.CODE_TIMEOUT;
                    result.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    result.Code = BaseResponse.CODE_HTTP_ERROR;
                    result.Text = httpResponse.www.error;
                    break;
                    
            }
            return result;
        }

        /// <summary>
        /// Returns the cached profile without making a request.
        /// </summary>
        public SocialProfile GetUserProfile()
        {
            return _userProfile;
        }

        /// <summary>
        /// Does nothing here. The Facebook adapter overrides it to delete the saved login.
        /// </summary>
        public virtual void ClearLoginData(){}
    }
}
