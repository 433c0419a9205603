/*
 * Connects the game's social layer to the VK API. Login and logout go through the VkApi SDK, while
 * profiles, friends, wall posts, invites and group calls are sent as plain HTTP method URLs. Login
 * first tries a token saved in PlayerPrefs, checking it with users.get, and uses the SDK login
 * when no token is saved or the check returns -11. The SDK's LoggedIn, LoggedOut and AccessDenied
 * events, wired in Initialize, run the callbacks that LoginWithSDK and LogoutWithSDK store in
 * fields. Callers get a response whose Code is 10 on success, -11 on error, -12 on timeout and -13
 * on a cancelled login, while some paths return it without setting a Code.
 */
using com.playGenesis.VkUnityPlugin;
using IntegrationData.HttpUtils;
using JsonObject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;

/// <summary>
/// Holds one session in the inherited _accessToken and _userID fields. Every API method reads them
/// when it builds its URL, so those methods need a completed Login or LoginForce first. Several
/// operations chain requests: a wall post may upload a photo first, friends are loaded as ids and
/// then as profiles, and app requests walk a list of user ids one at a time through shared fields.
/// </summary>
public class VKMobileAdapter : BaseSocialAdapter
{
    /// <summary>
    /// Same text as the PlayerPrefs key that SaveLoginData, LoadAuthData and ClearLoginData use;
    /// those methods write the literal "VK" rather than this constant.
    /// </summary>
    public const string VK_KEY = "VK";

    /// <summary>
    /// Field list for users.get. GetUserProfile, CheckToken and OnGetFriendsArrayFinished repeat
    /// this string as a literal instead of reading the constant.
    /// </summary>
    private const string PROFILE_FORMAT = "first_name,last_name,photo_medium,sex,bdate,city,country";

    private const string USERS_GET = "users.get";

    /// <summary>
    /// Same base that PrepareRequest writes as a literal when isAddVkApi is true.
    /// </summary>
    private const string VKAPI = "https://api.vk.com/method/";

    private const string LOGIN_URL = "https://oauth.vk.com/authorize?";

    /// <summary>
    /// Callback of the running AppRequset batch. It is kept in a field because OnRequestCallback
    /// only receives the raw SDK reply and must either pass this callback on to the next
    /// AppCicleRequset step or use it to end the batch.
    /// </summary>
    private Action<BaseResponse> CALLBACK_REQUEST;

    /// <summary>
    /// Invite data of the running batch. AppCicleRequset reads its UserIds in order and calls
    /// GetData again on every step.
    /// </summary>
    private InviteData REQUEST_DATA;

    /// <summary>
    /// Index in REQUEST_DATA.UserIds of the request in flight. AppRequset sets it to -1 so that the
    /// first increment in AppCicleRequset lands on 0.
    /// </summary>
    private int REQUEST_INDEX;

    /// <summary>
    /// Becomes true once any request in the batch succeeds. A later refusal or error then still
    /// ends the batch with 10 instead of -11.
    /// </summary>
    private bool IS_ONE_SUCCESS_REQUEST;

    /// <summary>
    /// Pending SDK login callback. VkApiInstance_LoggedIn passes it a string of the form
    /// access_token=..., while AccessDenied and the WaitCallback timeout pass it null.
    /// </summary>
    private Action<string> _sdkLoginCallback;

    /// <summary>
    /// Pending SDK logout callback, run by VkApiInstance_LoggedOut; it stays set after it has run.
    /// </summary>
    private Action _sdkLogoutCallback;

    /// <summary>
    /// True from LoginWithSDK until one of the SDK login or logout events arrives.
    /// OnApplicationPause and WaitCallback read it to tell whether a login is still waiting.
    /// </summary>
    private bool _isLoginWithSDKStarted;

    /// <summary>
    /// Keeps OnApplicationPause from starting a second WaitCallback while one is already counting
    /// down.
    /// </summary>
    private bool _isWaitTimeOutStarted;


    /// <summary>
    /// Subscribes to the static VkApi events after Zenject injection, and Dispose removes them
    /// again. The pending login and logout callbacks are only run from these three handlers.
    /// </summary>
    [PostInject]
    public void Initialize()
    {
        VkApi.LoggedIn += this.VkApiInstance_LoggedIn;
        VkApi.LoggedOut += this.VkApiInstance_LoggedOut;
        VkApi.AccessDenied += this.VkApiInstance_AccessDenied;
    }

    /// <summary>
    /// Removes the same three handlers. The events are static, so an adapter that stayed subscribed
    /// would keep receiving them after disposal.
    /// </summary>
    public override void Dispose()
    {
        Debug.Log("Dispose vk adapter");
        VkApi.LoggedIn -= this.VkApiInstance_LoggedIn;
        VkApi.LoggedOut -= this.VkApiInstance_LoggedOut;
        VkApi.AccessDenied -= this.VkApiInstance_AccessDenied;
    }

    /// <summary>
    /// Takes the inherited auth data and marks it as VK.
    /// </summary>
    public override LoginResponse GetAuthData()
    {
        LoginResponse authData = base.GetAuthData();
        authData.Type = SocialNetworkType.VK;
        return authData;
    }

    /// <summary>
    /// Tries to restore a saved session before asking the SDK. With no stored data it goes straight
    /// to DefaultLogin. Otherwise it checks the stored token, and only a -11 from that check falls
    /// back to the SDK.
    /// </summary>
    public override void Login(Action<LoginResponse> callback)
    {
        BaseAuthData authData = this.LoadAuthData();
        if (authData == null)
        {
            this.DefaultLogin(callback);
        }
        else
        {
            this.CheckToken(authData.access_token, authData.user_id, delegate (BaseResponse checkTokenResult)
            {
                LoginResponse loginResponse = new LoginResponse();
                // Set on every response built here so the caller can tell a restore attempt from a
                // fresh login. A check result of 0, which means the returned uid did not match,
                // reaches the callback with no other field set.
                loginResponse.IsTryRefreshSession = true;
                int code = checkTokenResult.Code;
                // An HTTP error on the check makes the stored token count as unusable. The caller
                // is then answered later by the SDK login path, not by this delegate.
                if (code == -11)
                {
                    this.DefaultLogin(callback);
                    return;
                }
                if (code == -12)
                {
                    // On timeout the stored data is kept, so a later Login can try the same token
                    // again.
                    loginResponse.Code = -12;
                    loginResponse.Text = "Timeout";
                }
                else if (code == 10)
                {
                    // The token still answers for the stored user id, so the stored pair becomes
                    // the live session without an SDK round trip.
                    loginResponse.Code = 10;
                    base.IsLogined = true;
                    this._accessToken = authData.access_token;
                    this._userID = authData.user_id;
                    loginResponse.UserId = this._userID;
                    loginResponse.AccessToken = this._accessToken;
                    loginResponse.Type = SocialNetworkType.VK;
                    loginResponse.Text = "Restored session";
                }
                callback(loginResponse);
            });
        }
    }

    /// <summary>
    /// Skips the stored-session check and always logs in through the SDK, like DefaultLogin.
    /// </summary>
    public override void LoginForce(Action<LoginResponse> callback)
    {
        this.LoginWithSDK(delegate (string result)
        {
            this.GetTokenCallback(result, callback);
        });
    }

    /// <summary>
    /// Clears the live session and the stored data at once. The SDK logout is asked for after a
    /// delay, and the caller receives code 10 only when the SDK's LoggedOut event runs the pending
    /// logout callback.
    /// </summary>
    public override void Logout(Action<BaseResponse> callback)
    {
        base.IsLogined = false;
        this._accessToken = string.Empty;
        this._userID = string.Empty;
        this.ClearLoginData();
        BaseResponse logoutResponse = new BaseResponse();
        logoutResponse.Code = 10;
        // The prepared response object travels through the coroutine and is handed to the callback
        // unchanged.
        CoroutineExtensions.Execute(this.LogoutWithSdkDelay(callback, logoutResponse));
    }

    private IEnumerator LogoutWithSdkDelay(Action<BaseResponse> callback, BaseResponse response)
    {
        // The SDK logout starts 0.3 seconds after the local state has already been cleared.
        yield return new WaitForSeconds(0.3f);
        this.LogoutWithSDK(delegate
        {
            callback(response);
        });
        yield break;
    }

    /// <summary>
    /// Posts a message with the link appended. A picture id that contains photo- is attached as it
    /// is. Any other non-empty value is treated as a picture URL and uploaded through UploadPhoto
    /// first, and the id returned by that chain is attached instead.
    /// </summary>
    public override void PostWall(PostWallData post, Action<BaseResponse> callback)
    {
        string message;
        string pictureUrl;
        string pictureID;
        string linkUrl;
        post.GetData(SocialNetworkType.VK, out message, out linkUrl, out pictureID, out pictureUrl);
        // Example: message "Hi" and link "L" give "Hi L". PerformWallPost also sends the link
        // again as an attachment. With an empty link the message keeps a trailing space.
        message = message + " " + linkUrl;
        if (!string.IsNullOrEmpty(pictureID))
        {
            if (pictureID.Contains("photo-"))
            {
                this.PerformWallPost(message, linkUrl, pictureID, callback);
            }
            else
            {
                this.UploadPhoto(pictureID, delegate (BaseResponse uploadResult)
                {
                    int code = uploadResult.Code;
                    // A failed upload is passed back unchanged and no post is made.
                    if (code != 10)
                    {
                        callback(uploadResult);
                    }
                    else
                    {
                        // On success the upload chain sets Text to the saved photo's id from
                        // OnUploadFinished, and that id is used as the attachment.
                        this.PerformWallPost(message, linkUrl, uploadResult.Text, callback);
                    }
                });
            }
        }
        else
        {
            this.PerformWallPost(message, linkUrl, string.Empty, callback);
        }
    }

    /// <summary>
    /// Starts a batch of app requests, one for each entry in requestData.UserIds. It resets the
    /// shared batch fields, so a new batch started before the previous one ends takes over those
    /// fields.
    /// </summary>
    public override void AppRequset(InviteData requestData, Action<BaseResponse> callback)
    {
        BaseResponse result = new BaseResponse();
        result.Code = 0;
        this.REQUEST_DATA = requestData;
        this.REQUEST_INDEX = -1;
        this.IS_ONE_SUCCESS_REQUEST = false;
        this.AppCicleRequset(callback);
    }

    /// <summary>
    /// One step of the batch. It advances the index and either sends apps.sendRequest to the next
    /// user or ends the batch, so the caller is answered once, when the batch ends. Example: with
    /// two ids, steps at index 0 and 1 each send a request, and the third call sees 2 &gt;= 2 and
    /// reports 10.
    /// </summary>
    public void AppCicleRequset(Action<BaseResponse> callback)
    {
        this.CALLBACK_REQUEST = callback;
        this.REQUEST_INDEX++;
        string userId = string.Empty;
        string message;
        string url;
        this.REQUEST_DATA.GetData(SocialNetworkType.VK, out message, out url);
        if (this.REQUEST_DATA.UserIds.Length > 0 && this.REQUEST_INDEX < this.REQUEST_DATA.UserIds.Length)
        {
            userId = this.REQUEST_DATA.UserIds[this.REQUEST_INDEX];
        }
        else if (this.REQUEST_INDEX >= this.REQUEST_DATA.UserIds.Length)
        {
            BaseResponse result = new BaseResponse();
            result.Code = 10;
            callback(result);
            return;
        }
        else
        {
            BaseResponse result2 = new BaseResponse();
            result2.Code = 0;
            callback(result2);
            return;
        }
        // PrepareRequest puts these values into the URL without escaping, so the message goes out
        // exactly as GetData returned it.
        Dictionary<string, string> query = new Dictionary<string, string>();
        query.Add("access_token", this._accessToken);
        query.Add("text", message);
        query.Add("type", "request");
        query.Add("user_id", userId);
        query.Add("v", "5.37");
        HttpRequest httpRequest = new HttpRequest();
        // With isAddVkApi false the API base is left off, so the SDK call receives only
        // apps.sendRequest?query.
        httpRequest.Url = this.PrepareRequest("apps.sendRequest", query, false);
        // The SDK reply goes to OnRequestCallback, which decides whether the loop moves on.
        VkApi.VkApiInstance.Call(httpRequest.Url, delegate (VkResponseRaw vkResponseRaw, object[] objects)
        {
            this.OnRequestCallback(vkResponseRaw, objects);
        }, null);
    }

    /// <summary>
    /// Error 17 means the player has to confirm in a web view. After confirmation the same request
    /// is repeated and the loop moves on. A direct success also moves the loop on. A refusal, or any
    /// other error, ends the batch: 10 if at least one request went through, else -11.
    /// </summary>
    private void OnRequestCallback(VkResponseRaw vkResponseRaw, object[] objects)
    {
        JSON json = new JSON(vkResponseRaw.text);
        Error error = Error.Deserialize(vkResponseRaw.text);
        if (error.error_code == "17")
        {
            UnityEngine.Debug.Log("Need to approve, open redirect:");
            // The web view opens the redirect_uri taken from the error object and hands back a
            // result string once the blank page is reached. That string is then searched for
            // success=1.
            this.CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate (string s)
            {
                UnityEngine.Debug.Log("CALLBACK RESULT: " + s);
                if (s.Contains("success=1"))
                {
                    UnityEngine.Debug.Log("User approve with invite. Send!");
                    // vkResponseRaw.request is the request that failed, so the same user is sent
                    // the request again. Its reply is not inspected, and the step counts as a
                    // success either way.
                    VkApi.VkApiInstance.Call(vkResponseRaw.request, delegate (VkResponseRaw a, object[] b)
                    {
                        this.IS_ONE_SUCCESS_REQUEST = true;
                        this.AppCicleRequset(this.CALLBACK_REQUEST);
                    }, null);
                }
                else
                {
                    this.CALLBACK_REQUEST((!this.IS_ONE_SUCCESS_REQUEST) ? new BaseResponse
                    {
                        Code = -11
                    } : new BaseResponse
                    {
                        Code = 10
                    });
                }
            });
        }
        else if (string.IsNullOrEmpty(error.error_code))
        {
            this.IS_ONE_SUCCESS_REQUEST = true;
            this.AppCicleRequset(this.CALLBACK_REQUEST);
        }
        else if (this.CALLBACK_REQUEST != null)
        {
            this.CALLBACK_REQUEST((!this.IS_ONE_SUCCESS_REQUEST) ? new BaseResponse
            {
                Code = -11
            } : new BaseResponse
            {
                Code = 10
            });
        }
    }

    /// <summary>
    /// Sends one invite, only to the first id in invite.UserIds; any later ids are ignored. With an
    /// empty list the caller gets the untouched response, with no Code set.
    /// </summary>
    public override void Invite(InviteData invite, Action<BaseResponse> callback)
    {
        BaseResponse result = new BaseResponse();
        string userId = string.Empty;
        if (invite.UserIds.Length > 0)
        {
            userId = invite.UserIds[0];
        }
        else
        {
            callback(result);
            return;
        }
        Dictionary<string, string> query = new Dictionary<string, string>();
        query.Add("access_token", this._accessToken);
        // The invite text is fixed here and is not taken from the InviteData.
        query.Add("text", "Привет, мне нужна твоя помощь в игре!");
        query.Add("type", "invite");
        query.Add("user_id", userId);
        query.Add("v", "5.37");
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = this.PrepareRequest("apps.sendRequest", query, false);
        VkApi.VkApiInstance.Call(httpRequest.Url, delegate (VkResponseRaw vkResponseRaw, object[] objects)
        {
            // The bool from OnInviteCallback is mapped to 10 or -11 on the same result object.
            this.OnInviteCallback(vkResponseRaw, objects, delegate (bool success)
            {
                if (success)
                {
                    result.Code = 10;
                }
                else
                {
                    result.Code = -11;
                }
                callback(result);
            });
        }, null);
    }

    /// <summary>
    /// Reports true for any reply whose error code is not 17, including replies with other error
    /// codes. For error 17 it opens the confirmation web view. On success=1 it repeats the request
    /// and reports true only if the repeated reply has no error code, and any other web view result
    /// reports false.
    /// </summary>
    private void OnInviteCallback(VkResponseRaw vkResponseRaw, object[] objects, Action<bool> callback)
    {
        JSON json = new JSON(vkResponseRaw.text);
        Error error = Error.Deserialize(vkResponseRaw.text);
        if (error.error_code == "17")
        {
            this.CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate (string s)
            {
                UnityEngine.Debug.Log("Step 1");
                if (s.Contains("success=1"))
                {
                    UnityEngine.Debug.Log("Step 2");
                    VkApi.VkApiInstance.Call(vkResponseRaw.request, delegate (VkResponseRaw innerResponse, object[] innerObjects)
                    {
                        UnityEngine.Debug.Log("Step 3: response: " + innerResponse.text);
                        Error innerError = Error.Deserialize(innerResponse.text);
                        UnityEngine.Debug.Log("Inner error is null? " + innerError);
                        if (innerError != null && !string.IsNullOrEmpty(innerError.error_code))
                        {
                            UnityEngine.Debug.Log("Step false");
                            callback(false);
                        }
                        else
                        {
                            UnityEngine.Debug.Log("Step true");
                            callback(true);
                        }
                    }, null);
                }
                else
                {
                    callback(false);
                }
            });
        }
        else
        {
            callback(true);
        }
    }

    public void StartRequestHelpQuery(Action<bool> onRequestWindowClosed)
    {
    }

    /// <summary>
    /// Sends a help request to friends[0]. OnHelpRequestCallback then walks the list by removing
    /// the head after each confirmed send, so the caller's list is changed in place.
    /// onRequestWindowClosed receives requestOnce, which the recursive calls pass as true once a
    /// request has been confirmed.
    /// </summary>
    private void HelpRequestQuery(List<SocialProfile> friends, Action<bool> onRequestWindowClosed, bool requestOnce = false)
    {
        if (friends.Count > 0)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add("access_token", this._accessToken);
            query.Add("text", "Привет, мне нужна твоя помощь в игре!");
            query.Add("type", "request");
            query.Add("user_id", friends[0].Uid);
            query.Add("v", "5.37");
            HttpRequest httpRequest = new HttpRequest();
            httpRequest.Url = this.PrepareRequest("apps.sendRequest", query, false);
            VkApi.VkApiInstance.Call(httpRequest.Url, delegate (VkResponseRaw raw, object[] objects)
            {
                this.OnHelpRequestCallback(raw, objects, friends, requestOnce, onRequestWindowClosed);
            }, null);
        }
        else
        {
            // An empty list ends the walk and reports whether an earlier step set requestOnce.
            onRequestWindowClosed(requestOnce);
        }
    }

    /// <summary>
    /// Only error 17 keeps the walk going. After confirmation the request is resent without waiting
    /// for its reply, the head is dropped and the next friend is tried. A reply with no error or
    /// with any other error ends the walk at once.
    /// </summary>
    private void OnHelpRequestCallback(VkResponseRaw vkResponseRaw, object[] objects, List<SocialProfile> friends, bool requestOnce, Action<bool> onRequestWindowClosed)
    {
        JSON json = new JSON(vkResponseRaw.text);
        Error error = Error.Deserialize(vkResponseRaw.text);
        if (error.error_code == "17")
        {
            this.CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, delegate (string s)
            {
                if (s.Contains("success=1"))
                {
                    VkApi.VkApiInstance.Call(vkResponseRaw.request, null, null);
                    friends.RemoveAt(0);
                    this.HelpRequestQuery(friends, onRequestWindowClosed, true);
                }
                else
                {
                    onRequestWindowClosed(requestOnce);
                }
            });
        }
        else
        {
            onRequestWindowClosed(requestOnce);
        }
    }

    /// <summary>
    /// InApp chooses friends.getAppUsers over friends.get. Both replies are read as a list of ids,
    /// which PerformGetFriends turns into full profiles with a second request.
    /// </summary>
    public override void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("access_token", this._accessToken);
        string url = string.Empty;
        if (options.InApp)
        {
            url = this.PrepareRequest("friends.getAppUsers", args, true);
        }
        else
        {
            url = this.PrepareRequest("friends.get", args, true);
        }
        this.PerformGetFriends(url, callback);
    }

    /// <summary>
    /// Asks users.get for the profile of the current token's owner, since no user_ids are sent.
    /// OnGetUserProfileFinished builds the result.
    /// </summary>
    public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("fields", "first_name,last_name,photo_medium,sex,bdate,city,country");
        args.Add("access_token", this._accessToken);
        args.Add("v", "5.29");
        string url = this.PrepareRequest("users.get", args, true);
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = url;
        this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponse)
        {
            this.OnGetUserProfileFinished(httpResponse, callback);
        });
    }

    /// <summary>
    /// Checks a token by calling users.get with it, and OnCheckTokenFinished compares the returned
    /// uid with id. Apart from _userProfile on a match, the session fields are left alone, so Login
    /// is the one that installs the token.
    /// </summary>
    public override void CheckToken(string token, string id, Action<BaseResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("fields", "first_name,last_name,photo_medium,sex,bdate,city,country");
        args.Add("access_token", token);
        args.Add("v", "5.29");
        string url = this.PrepareRequest("users.get", args, true);
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = url;
        this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponse)
        {
            this.OnCheckTokenFinished(httpResponse, id, callback);
        });
    }

    /// <summary>
    /// Maps the HTTP outcome to 10, -11 or -12. A type other than Success, Error or Timeout leaves
    /// Code unset. On success the first entry of the response array becomes the profile, and the
    /// raw body is kept as Text.
    /// </summary>
    private void OnGetUserProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
    {
        ProfileResponse profResp = new ProfileResponse();
        if (httpResponse.Type != HttpResponseType.Success)
        {
            if (httpResponse.Type != HttpResponseType.Error)
            {
                if (httpResponse.Type == HttpResponseType.Timeout)
                {
                    profResp.Code = -12;
                }
            }
            else
            {
                profResp.Code = -11;
                profResp.Text = httpResponse.www.error;
            }
        }
        else
        {
            profResp.Code = 10;
            VKPesonResponce vkPesonResponce = new VKPesonResponce();
            JSON json = new JSON(httpResponse.www.text);
            vkPesonResponce.ReadFromJson(json);
            profResp.Profile = vkPesonResponce.response[0];
            profResp.Text = httpResponse.www.text;
        }
        // The body is logged for every outcome, including errors and timeouts.
        UnityEngine.Debug.Log(httpResponse.www.text);
        callback(profResp);
    }

    /// <summary>
    /// Parses the string the SDK login callback hands back. Null or empty means AccessDenied or the
    /// WaitCallback timeout and becomes -13 Cancel. Otherwise the string is split on #, &amp; and ?
    /// and searched for an access_token pair. Example: "access_token=abc", the form
    /// VkApiInstance_LoggedIn builds, yields the token abc. Without such a pair the response goes
    /// back with no code.
    /// </summary>
    private void GetTokenCallback(string webViewString, Action<LoginResponse> callback)
    {
        LoginResponse result = new LoginResponse();
        if (string.IsNullOrEmpty(webViewString))
        {
            result.Code = -13;
            result.Text = "Cancel";
            callback(result);
        }
        else
        {
            char[] separator = new char[]
            {
                '#',
                '&',
                '?'
            };
            char[] separator2 = new char[]
            {
                '='
            };
            string[] splits = webViewString.Split(separator);
            string[] array = splits;
            for (int i = 0; i < array.Length; i++)
            {
                string s = array[i];
                string[] subsplit = s.Split(separator2);
                // Requiring exactly two parts skips pieces that have no = or that have an = inside
                // the value.
                if (subsplit.Length == 2 && subsplit[0] == "access_token")
                {
                    this._accessToken = subsplit[1];
                    // IsLogined is set before the profile arrives, so it stays true even when the
                    // profile request then fails.
                    base.IsLogined = true;
                    // The SDK string carries no user id, so OnGetUserProfileTokenFinished takes it
                    // from the profile.
                    this.GetUserProfile(new GetProfileOptions(), delegate (ProfileResponse profileResponse)
                    {
                        this.OnGetUserProfileTokenFinished(profileResponse, callback);
                    });
                    return;
                }
            }
            callback(result);
        }
    }

    /// <summary>
    /// Completes a fresh login. On 10 it saves the token and the profile's uid to PlayerPrefs, sets
    /// _userID and keeps the profile. -11 and -12 are passed on, and any other code returns the
    /// response without a code.
    /// </summary>
    private void OnGetUserProfileTokenFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
    {
        LoginResponse loginResponse = new LoginResponse();
        int code = profileResponse.Code;
        if (code != -12)
        {
            if (code != -11)
            {
                if (code == 10)
                {
                    BaseAuthData authData = new BaseAuthData();
                    authData.access_token = this._accessToken;
                    authData.user_id = profileResponse.Profile.Uid;
                    this._userID = profileResponse.Profile.Uid;
                    this.SaveLoginData(authData);
                    loginResponse.Code = 10;
                    loginResponse.AccessToken = this._accessToken;
                    loginResponse.UserId = this._userID;
                    loginResponse.Type = SocialNetworkType.VK;
                    loginResponse.Text = profileResponse.Text;
                    this._userProfile = profileResponse.Profile;
                }
            }
            else
            {
                loginResponse.Code = -11;
            }
        }
        else
        {
            loginResponse.Code = -12;
            loginResponse.Text = "Timeout";
        }
        callback(loginResponse);
    }

    /// <summary>
    /// Starts at 0, which Login treats neither as a restored session nor as a failure. The result
    /// is 10 only when the first returned profile's uid, as text, equals id. Example: id "123" with
    /// a returned uid of 123 gives 10, while a uid of 456 leaves 0.
    /// </summary>
    private void OnCheckTokenFinished(HttpResponse httpResponse, string id, Action<BaseResponse> callback)
    {
        BaseResponse result = new BaseResponse();
        result.Code = 0;
        if (httpResponse.Type != HttpResponseType.Success)
        {
            if (httpResponse.Type != HttpResponseType.Timeout)
            {
                if (httpResponse.Type == HttpResponseType.Error)
                {
                    result.Code = -11;
                    result.Text = httpResponse.www.text;
                }
            }
            else
            {
                result.Code = -12;
                result.Text = "Timeout";
            }
        }
        else
        {
            VKPesonResponce vkPesonResponce = new VKPesonResponce();
            JSON json = new JSON(httpResponse.www.text);
            vkPesonResponce.ReadFromJson(json);
            if (vkPesonResponce.response.Length > 0 && vkPesonResponce.response[0].uid.ToString() == id)
            {
                result.Code = 10;
                result.Text = httpResponse.www.text;
                this._userProfile = vkPesonResponce.response[0];
            }
        }
        callback(result);
    }

    /// <summary>
    /// SDK login whose result string goes through GetTokenCallback.
    /// </summary>
    private void DefaultLogin(Action<LoginResponse> callback)
    {
        this.LoginWithSDK(delegate (string result)
        {
            this.GetTokenCallback(result, callback);
        });
    }

    private void PerformGetFriends(string url, Action<FriendsListResponse> callback)
    {
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = url;
        this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponse)
        {
            this.OnGetFriendsArrayFinished(httpResponse, callback);
        });
    }

    /// <summary>
    /// First step of loading friends: it reads the id list and asks users.get for the profiles of
    /// those ids in one call.
    /// </summary>
    private void OnGetFriendsArrayFinished(HttpResponse httpResponse, Action<FriendsListResponse> callback)
    {
        FriendsListResponse friendsListResponce = new FriendsListResponse();
        if (httpResponse.Type != HttpResponseType.Success)
        {
            // A response type other than Success, Timeout or Error reaches no callback on this
            // path.
            if (httpResponse.Type != HttpResponseType.Timeout)
            {
                if (httpResponse.Type == HttpResponseType.Error)
                {
                    friendsListResponce.Code = -11;
                    friendsListResponce.Text = httpResponse.www.text;
                    callback(friendsListResponce);
                }
            }
            else
            {
                friendsListResponce.Code = -12;
                friendsListResponce.Text = "Timeout";
                callback(friendsListResponce);
            }
        }
        else
        {
            JSON json = new JSON(httpResponse.www.text);
            VKIdsResponce vkidsResponse = new VKIdsResponce();
            vkidsResponse.ReadFormJson(json);
            if (vkidsResponse.response.Length > 0)
            {
                string ids = string.Empty;
                // At most 400 ids are sent, so a longer list is cut down to its first 400
                // profiles. Example: ids 1, 2 and 3 build "1,2,3," and the trim turns this into
                // "1,2,3".
                int length = Mathf.Min(vkidsResponse.response.Length, 400);
                for (int i = 0; i < length; i++)
                {
                    ids = ids + vkidsResponse.response[i] + ",";
                }
                string idValue = ids.Trim(new char[]
                {
                    ','
                });
                Dictionary<string, string> args = new Dictionary<string, string>();
                args.Add("fields", "first_name,last_name,photo_medium,sex,bdate,city,country");
                args.Add("v", "5.29");
                args.Add("access_token", this._accessToken);
                args.Add("user_ids", idValue);
                HttpRequest httpRequest = new HttpRequest();
                httpRequest.Url = this.PrepareRequest("users.get", args, true);
                this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponseProfiles)
                {
                    this.OnGetFriendsProfilesFinished(httpResponseProfiles, callback);
                });
            }
            else
            {
                // An empty id list counts as success with an empty FriendsList.
                friendsListResponce.Code = 10;
                friendsListResponce.Text = "no friends";
                VKPesonResponce vkPesonResponce = new VKPesonResponce();
                vkPesonResponce.ReadFromJson(json);
                List<SocialProfile> list = new List<SocialProfile>();
                friendsListResponce.FriendsList = list;
                callback(friendsListResponce);
            }
        }
    }

    /// <summary>
    /// Second step of loading friends: on success every returned profile is added to FriendsList in
    /// response order. A non-success type other than Error or Timeout returns with no code.
    /// </summary>
    private void OnGetFriendsProfilesFinished(HttpResponse httpResponse, Action<FriendsListResponse> callback)
    {
        FriendsListResponse friendsListResponce = new FriendsListResponse();
        if (httpResponse.Type != HttpResponseType.Success)
        {
            if (httpResponse.Type != HttpResponseType.Error)
            {
                if (httpResponse.Type == HttpResponseType.Timeout)
                {
                    friendsListResponce.Code = -12;
                    friendsListResponce.Text = "Timeout";
                }
            }
            else
            {
                friendsListResponce.Code = -11;
                friendsListResponce.Text = httpResponse.www.text;
            }
        }
        else
        {
            friendsListResponce.Code = 10;
            friendsListResponce.Text = httpResponse.www.text;
            VKPesonResponce vkPesonResponce = new VKPesonResponce();
            JSON json = new JSON(httpResponse.www.text);
            vkPesonResponce.ReadFromJson(json);
            List<SocialProfile> list = new List<SocialProfile>();
            for (int i = 0; i < vkPesonResponce.response.Length; i++)
            {
                VKProfile vkprofile = vkPesonResponce.response[i];
                list.Add(vkprofile);
            }
            friendsListResponce.FriendsList = list;
        }
        callback(friendsListResponce);
    }

    /// <summary>
    /// Only the message is escaped. The picture id and the link are joined with commas into
    /// attachments, and the field is left out when both are empty. Example: picture "photo-1_2" and
    /// link "L" give the attachments "photo-1_2,L".
    /// </summary>
    private void PerformWallPost(string message, string linkUrl, string pictureID, Action<BaseResponse> callback)
    {
        message = WWW.EscapeURL(message);
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("access_token", this._accessToken);
        args.Add("message", message);
        string attachments = string.Empty;
        if (!string.IsNullOrEmpty(pictureID))
        {
            attachments = attachments + pictureID + ",";
        }
        if (!string.IsNullOrEmpty(linkUrl))
        {
            attachments = attachments + linkUrl + ",";
        }
        if (!string.IsNullOrEmpty(attachments))
        {
            args.Add("attachments", attachments.Trim(new char[]
            {
                ','
            }));
        }
        string url = this.PrepareRequest("wall.post", args, true);
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = url;
        this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponse)
        {
            this.OnPerformWallPostFinished(httpResponse, callback);
        });
    }

    /// <summary>
    /// Sends no access_token, only the stored _userID. The raw HttpResponse goes straight to the
    /// caller without being mapped to a code.
    /// </summary>
    public void PerformIsMember(string groupId, Action<HttpResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("user_id", this._userID);
        args.Add("group_id", groupId);
        args.Add("extended", "0");
        HttpRequest httpRequest = new HttpRequest();
        string url = this.PrepareRequest("groups.isMember", args, true);
        httpRequest.Url = url;
        this.StartWebRequest(httpRequest, callback);
    }

    /// <summary>
    /// Like PerformIsMember, it hands back the raw HttpResponse; this call sends the token instead
    /// of the user id.
    /// </summary>
    public void PerformJoinGroup(string groupId, Action<HttpResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("group_id", groupId);
        args.Add("access_token", this._accessToken);
        HttpRequest httpRequest = new HttpRequest();
        string url = this.PrepareRequest("groups.join", args, true);
        httpRequest.Url = url;
        UnityEngine.Debug.Log("rquest: groups.join group_id=" + groupId);
        this.StartWebRequest(httpRequest, callback);
    }

    /// <summary>
    /// The inherited helper maps the HTTP result to a BaseResponse code.
    /// </summary>
    private void OnPerformWallPostFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
    {
        BaseResponse responce = base.GetBaseResponeFromHttp(httpResponse);
        callback(responce);
    }

    /// <summary>
    /// Step one of the photo upload: asks photos.getWallUploadServer for an upload URL.
    /// OnGetUploadServerFinished transfers the picture, UploadToServer saves it, and
    /// OnUploadFinished reports the photo id.
    /// </summary>
    private void UploadPhoto(string pictureUrl, Action<BaseResponse> callback)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("access_token", this._accessToken);
        HttpRequest httpRequest = new HttpRequest();
        httpRequest.Url = this.PrepareRequest("photos.getWallUploadServer", args, true);
        this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponseUploadServer)
        {
            this.OnGetUploadServerFinished(httpResponseUploadServer, pictureUrl, callback);
        });
    }

    private void OnGetUploadServerFinished(HttpResponse httpResponse, string pictureUrl, Action<BaseResponse> callback)
    {
        BaseResponse uploadResult = new BaseResponse();
        switch (httpResponse.Type)
        {
            case HttpResponseType.Success:
                {
                    VKUploadServerRoot uploadServerRoot = new VKUploadServerRoot();
                    uploadServerRoot.ReadFromJson(new JSON(httpResponse.www.text));
                    // The picture is not sent from the device. A helper service gets the source
                    // URL as src and the escaped upload URL as dst, and its reply is read as the
                    // upload result. Only dst is escaped.
                    StringBuilder localUrl = new StringBuilder("http://images.example/PostImage.ashx?src=");
                    localUrl.Append(pictureUrl);
                    localUrl.Append("&dst=");
                    localUrl.Append(WWW.EscapeURL(uploadServerRoot.response.upload_url));
                    HttpRequest httpRequest = new HttpRequest();
                    httpRequest.Url = localUrl.ToString();
                    this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponseCut)
                    {
                        this.UploadToServer(httpResponseCut, callback);
                    });
                    break;
                }
            case HttpResponseType.Error:
                uploadResult.Code = -11;
                uploadResult.Text = httpResponse.www.error;
                callback(uploadResult);
                break;
            case HttpResponseType.Timeout:
                uploadResult.Code = -12;
                callback(uploadResult);
                break;
            // Any other response type returns the response without a code.
            default:
                callback(uploadResult);
                break;
        }
    }

    /// <summary>
    /// Reads server, photo and hash from the upload reply and passes them to photos.saveWallPhoto.
    /// On failure the caller gets -11 or -12.
    /// </summary>
    private void UploadToServer(HttpResponse httpResponse, Action<BaseResponse> callback)
    {
        BaseResponse uploadResult = new BaseResponse();
        switch (httpResponse.Type)
        {
            case HttpResponseType.Success:
                {
                    UploadResult uploadResultRecived = new UploadResult();
                    uploadResultRecived.ReadFromJson(new JSON(httpResponse.www.text));
                    UnityEngine.Debug.Log(httpResponse.www.text);
                    Dictionary<string, string> args = new Dictionary<string, string>();
                    args.Add("server", uploadResultRecived.server.ToString());
                    args.Add("photo", uploadResultRecived.photo.ToString());
                    args.Add("hash", uploadResultRecived.hash.ToString());
                    args.Add("access_token", this._accessToken);
                    string url = this.PrepareRequest("photos.saveWallPhoto", args, true);
                    // The whole URL is escaped once more so that characters inside the photo value
                    // become valid in a URI.
                    url = Uri.EscapeUriString(url);
                    HttpRequest httpRequest = new HttpRequest();
                    httpRequest.Url = url;
                    UnityEngine.Debug.Log("request: photos.saveWallPhoto");
                    this.StartWebRequest(httpRequest, delegate (HttpResponse httpResponseUpload)
                    {
                        this.OnUploadFinished(httpResponseUpload, callback);
                    });
                    return;
                }
            case HttpResponseType.Error:
                uploadResult.Code = -11;
                uploadResult.Text = httpResponse.www.error;
                break;
            case HttpResponseType.Timeout:
                uploadResult.Code = -12;
                uploadResult.Text = "Timeout";
                break;
        }
        // Error and timeout end up here; any other type returns the response without a code.
        callback(uploadResult);
    }

    /// <summary>
    /// A success body that contains "error" in any letter case counts as a failure, with code 0 and
    /// the body as Text. Otherwise the id of the first saved photo becomes Text, and PostWall uses
    /// it as the attachment.
    /// </summary>
    private void OnUploadFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
    {
        UnityEngine.Debug.Log("response: " + httpResponse.www.text);
        BaseResponse uploadResult = new BaseResponse();
        UnityEngine.Debug.LogError(httpResponse.www.text);
        switch (httpResponse.Type)
        {
            case HttpResponseType.Success:
                if (!httpResponse.www.text.ToLower().Contains("error"))
                {
                    uploadResult.Code = 10;
                    VKPhotoRoot photoRoot = new VKPhotoRoot();
                    photoRoot.ReadFromJson(new JSON(httpResponse.www.text));
                    UnityEngine.Debug.Log(httpResponse.www.text);
                    uploadResult.Text = photoRoot.response[0].id;
                }
                else
                {
                    uploadResult.Code = 0;
                    uploadResult.Text = httpResponse.www.text;
                }

                break;
            case HttpResponseType.Error:
                uploadResult.Code = -11;
                uploadResult.Text = httpResponse.www.error;
                break;
            case HttpResponseType.Timeout:
                uploadResult.Code = -12;
                uploadResult.Text = "Timeout";
                break;
        }
        callback(uploadResult);
    }

    /// <summary>
    /// Builds method?key=value&amp;... with values unescaped and in dictionary order, then trims
    /// the trailing &amp;. Example: ("users.get", {v: 5.29}, true) gives the API base followed by
    /// users.get?v=5.29. With null args only a trailing ? remains.
    /// </summary>
    private string PrepareRequest(string methodName, Dictionary<string, string> args = null, bool isAddVkApi = true)
    {
        StringBuilder sb = new StringBuilder();
        if (isAddVkApi)
        {
            sb.Append("https://api.vk.com/method/");
        }
        sb.AppendFormat("{0}?", methodName);
        if (args != null)
        {
            foreach (KeyValuePair<string, string> pair in args)
            {
                sb.AppendFormat("{0}={1}&", pair.Key, pair.Value);
            }
        }
        return sb.ToString().Trim(new char[]
        {
            '&'
        });
    }

    /// <summary>
    /// Stores the auth data as encrypted JSON under the VK key and writes an empty string under the
    /// fb key.
    /// </summary>
    private void SaveLoginData(BaseAuthData data)
    {
        string dataString = data.GetJson().serialized;
        UnityEngine.PlayerPrefs.SetString("VK", Encrypt(dataString));
        UnityEngine.PlayerPrefs.SetString("fb", string.Empty);
    }

    public override void ClearLoginData()
    {
        if (UnityEngine.PlayerPrefs.HasKey("VK"))
        {
            UnityEngine.PlayerPrefs.DeleteKey("VK");
        }
    }

    /// <summary>
    /// Returns null when the key is missing or decrypts to an empty string, and Login then goes to
    /// the SDK.
    /// </summary>
    private BaseAuthData LoadAuthData()
    {
        if (UnityEngine.PlayerPrefs.HasKey("VK"))
        {
            string dataString = Decrypt(UnityEngine.PlayerPrefs.GetString("VK"));
            if (!string.IsNullOrEmpty(dataString))
            {
                JSON json = new JSON(dataString);
                BaseAuthData authData = new BaseAuthData();
                authData.ReadFromJson(json);
                return authData;
            }
        }
        return null;
    }

    /// <summary>
    /// Timeout for an SDK login that leaves the app. If no SDK event has cleared
    /// _isLoginWithSDKStarted two seconds after the resume, the pending callback gets null, which
    /// GetTokenCallback turns into -13 Cancel.
    /// </summary>
    private IEnumerator WaitCallback()
    {
        this._isWaitTimeOutStarted = true;
        yield return new WaitForSeconds(2f);
        if (this._isLoginWithSDKStarted)
        {
            if (this._sdkLoginCallback != null)
            {
                this._sdkLoginCallback(null);
                // Cleared so a late LoggedIn event cannot run the same login callback a second
                // time.
                this._sdkLoginCallback = null;
            }
            this._isWaitTimeOutStarted = false;
        }
        yield break;
    }

    /// <summary>
    /// Replaces any pending login callback, so only the latest caller is answered.
    /// </summary>
    private void LoginWithSDK(Action<string> callback)
    {
        this._isLoginWithSDKStarted = true;
        this._sdkLoginCallback = callback;
        VkApi.VkApiInstance.Login();
    }

    private void LogoutWithSDK(Action callback)
    {
        this._sdkLogoutCallback = callback;
        VkApi.VkApiInstance.Logout();
    }

    /// <summary>
    /// Clears both flags, so a timeout that is still counting does nothing once it ends.
    /// </summary>
    private void VkApiInstance_LoggedOut()
    {
        if (this._sdkLogoutCallback != null)
        {
            this._sdkLogoutCallback();
        }
        this._isLoginWithSDKStarted = false;
        this._isWaitTimeOutStarted = false;
    }

    /// <summary>
    /// Wraps the SDK token in the access_token=... form that GetTokenCallback parses. The callback
    /// field is not cleared here.
    /// </summary>
    private void VkApiInstance_LoggedIn()
    {
        if (this._sdkLoginCallback != null)
        {
            this._sdkLoginCallback(string.Format("access_token={0}", VkApi.currentToken.access_token));
        }
        this._isLoginWithSDKStarted = false;
        this._isWaitTimeOutStarted = false;
    }

    /// <summary>
    /// Passing null makes GetTokenCallback report -13 Cancel.
    /// </summary>
    private void VkApiInstance_AccessDenied(object sender, ErrorInfo e)
    {
        if (this._sdkLoginCallback != null)
        {
            this._sdkLoginCallback(null);
        }
        this._isLoginWithSDKStarted = false;
        this._isWaitTimeOutStarted = false;
        UnityEngine.Debug.Log(this._isLoginWithSDKStarted);
    }

    /// <summary>
    /// On a resume, with paused false, while an SDK login is still pending, starts the two-second
    /// WaitCallback. Only one runs at a time.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (!paused && this._isLoginWithSDKStarted && !this._isWaitTimeOutStarted)
        {
            UnityEngine.Debug.Log("Wait timeout started");
            CoroutineExtensions.Execute(this.WaitCallback());
        }
    }
}
