/*
 * Defines the shared base for social network adapters. Init stores the app credentials, login
 * scope and request timeout. Subclasses override the virtual login, posting, invite, friends and
 * profile calls, and use the protected helpers. StartWebRequest runs a coroutine that polls a WWW
 * request until it finishes or the timeout runs out. GetBaseResponeFromHttp turns the outcome into
 * a coded BaseResponse. CreateWebView and ResetCookes share one WebViewObject field, so only the
 * first call that finds it empty creates a view.
 */
using UnityEngine;
using System;
using System.Collections;
using IntegrationData.HttpUtils;

/// <summary>
/// Нативная обертка для работы с социальными сетями
/// </summary>
public abstract class BaseSocialAdapter
{
    /// <summary>
    /// Upper bound in seconds for the polling loop in HttpRequest; set only by Init.
    /// </summary>
    private float _timeout;

    #region Auth data
    protected string _accessToken;
    protected string _userID;
    protected string _scope;

    protected string _appId;
    protected string _appKey;
    #endregion

    public bool IsLogined { get; protected set; }

    /// <summary>
    /// Must run before StartWebRequest; until then _timeout is 0, and requests are reported as
    /// timed out unless already done at the first check.
    /// </summary>
    public virtual void Init(SocialNetworkAppData data, float timeout)
    {
        _appId = data.AppId;
        _appKey = data.AppKey;
        _scope = data.LoginPermissions;
        _timeout = timeout;
    }

    public virtual void Dispose()
    {

    }

    /// <summary>
    /// Overridable entry points for each network. The base versions have empty bodies and never
    /// invoke their callbacks, so a subclass must override any call it supports.
    /// </summary>
    public virtual void Login(Action<LoginResponse> callback)
    {

    }
    public virtual void LoginForce(Action<LoginResponse> callback)
    {

    }
    public virtual void Logout(Action<BaseResponse> callback)
    {

    }
    public virtual void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
    {

    }
    public virtual void PostWall(PostWallData post, Action<BaseResponse> callback)
    {

    }

    public virtual void Invite(InviteData invite, Action<BaseResponse> callback)
    {
        
    }
    public virtual void AppRequset(InviteData requestData, Action<BaseResponse> callback)
    {

    }

    public virtual void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
    {

    }

    public virtual void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
    {

    }


    /// <summary>
    /// Builds a new LoginResponse from the stored fields on each call; the app key is returned
    /// under SecretKey.
    /// </summary>
    public virtual LoginResponse GetAuthData()
    {
        LoginResponse resp = new LoginResponse();
        resp.AccessToken = _accessToken;
        resp.UserId = _userID;
        resp.SecretKey = _appKey;
        resp.AppId = _appId;
        return resp;
    }
   
    /// <summary>
    /// Hands the HttpRequest iterator to CoroutineExtensions.Execute; its WaitForSeconds pauses
    /// only take effect when stepped as a Unity coroutine.
    /// </summary>
    protected void StartWebRequest(HttpRequest data, Action<HttpResponse> callback)
    {
        CoroutineExtensions.Execute(HttpRequest(data, callback));
    }
    /// <summary>
    /// Picks the request kind by precedence: a non-null Form wins over PostData, and with neither
    /// set a plain GET is sent.
    /// </summary>
    IEnumerator HttpRequest(HttpRequest data, Action<HttpResponse> callback)
    {
        float timer = 0;
        WWW www = null;
        if(data.Form != null)
        {
            Debug.Log(data.Url);
            www = new WWW(data.Url, data.Form);
        }
        else if(data.PostData != null)
        {
            www = new WWW(data.Url, data.PostData);
        }
        else
        {
            www = new WWW(data.Url);
        }
        // Time advances in fixed 0.3 s steps, so the limit is rounded up to the next step. With
        // _timeout = 1 the loop waits at timer 0, 0.3, 0.6 and 0.9, about 1.2 s in total, before
        // giving up.
        while (timer < _timeout && !www.isDone)
        {
            timer += 0.3f;
            yield return new WaitForSeconds(0.3f);
        }
        HttpResponse response = new HttpResponse();
        // On timeout response.www stays unset. GetBaseResponeFromHttp does not read www for the
        // Timeout case.
        if (www.isDone)
        {
            response.www = www;
            // WWW reports failure through a non-empty error string, so an empty or null error
            // counts as success.
            if (string.IsNullOrEmpty(www.error))
            {
                response.Type = HttpResponseType.Success;
            }
            else
            {
                response.Type = HttpResponseType.Error;
            }
        }
        else
        {
            response.Type = HttpResponseType.Timeout;
        }
        // The callback is invoked exactly once per request, for success, error or timeout alike.
        callback.Invoke(response);


    }

    protected string Encrypt(string input)
    {
        return input;

    }

    protected string Decrypt(string input)
    {
        return input;
    }

  
    /// <summary>
    /// Creates the view only when no WebViewObject exists yet. If one already exists, the call does
    /// nothing and this callback is never registered.
    /// </summary>
    protected void CreateWebView(string loadUrl, SocialNetworkType type, Action<string> callback)
    {
        if(_webviewobject == null)
        {
            Debug.Log(loadUrl);
            GameObject go = new GameObject("WebView");
            _webviewobject = (WebViewObject)go.AddComponent<WebViewObject>();
            _webviewobject.Init(callback);
            _webviewobject.SetRequestType(type, SocialNetworkRequset.Login);
            _webviewobject.LoadURL(loadUrl);
        }


    }
    /// <summary>
    /// Same as the single-URL overload, but passes the redirect URL to LoadURLRedirect ahead of the
    /// load URL.
    /// </summary>
    protected void CreateWebView(string loadUrl, string redirectUrl, SocialNetworkType type, Action<string> callback)
    {
        if (_webviewobject == null)
        {
            GameObject go = new GameObject("WebView");
            _webviewobject = (WebViewObject)go.AddComponent<WebViewObject>();
            _webviewobject.Init(callback);
            _webviewobject.SetRequestType(type, SocialNetworkRequset.Login);
            _webviewobject.LoadURLRedirect(redirectUrl, loadUrl);
            Debug.Log(loadUrl);
        }


    }

    /// <summary>
    /// Also runs only when no WebViewObject exists. Otherwise the callback is not invoked.
    /// </summary>
    protected void ResetCookes(Action callback)
    {
        if (_webviewobject == null)
        {
            GameObject go = new GameObject("WebView");
            _webviewobject = (WebViewObject)go.AddComponent<WebViewObject>();
            _webviewobject.Init();
            _webviewobject.ResetCookies(callback);
        }
          
    }
    /// <summary>
    /// Maps transport outcomes to codes: Success gives 10 with the body text, Error gives -11 with
    /// the WWW error, and Timeout gives -12 with the text "Timeout".
    /// </summary>
    protected BaseResponse GetBaseResponeFromHttp(HttpResponse httpResponse)
    {
        BaseResponse resp = new BaseResponse();
        switch (httpResponse.Type)
        {
            case HttpResponseType.Success:
                resp.Code = 10;
                resp.Text = httpResponse.www.text;
                break;
            case HttpResponseType.Timeout:
                resp.Code = -12;
                resp.Text = "Timeout";
                break;
            case HttpResponseType.Error:
                resp.Code = -11;
                resp.Text = httpResponse.www.error;
                break;
        }
        return resp;
    }

    public SocialProfile GetUserProfile()
    {
        return _userProfile;
    }

    /// <summary>
    /// Profile returned by GetUserProfile(); it stays null unless a subclass assigns it.
    /// </summary>
    protected SocialProfile _userProfile = null;
    /// <summary>
    /// Single shared web view used by both CreateWebView overloads and ResetCookes.
    /// </summary>
    protected WebViewObject _webviewobject = null;


    public virtual void ClearLoginData()
    {
      
    }
}
