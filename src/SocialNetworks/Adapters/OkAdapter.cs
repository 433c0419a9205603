using System;
using System.Collections.Generic;
using Configs.SocialNetworks;
using JsonObject;
using SocialNetworks.Adapters.SocialUtils;
using Debug = UnityEngine.Debug;
#if UNITY_IOS
using UnityEngine;
#endif
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System.Security.Cryptography;

namespace SocialNetworks.Adapters
{
    public class OkAdapter : SocialNetworkAdapter
    {
        private const string OK_KEY = "OK";
        private const string OK_LOGIN = "https://www.odnoklassniki.ru/oauth/authorize";
        private const string OK_TOKEN_URL = "https://api.odnoklassniki.ru/oauth/token.do";
        private const string OK_API = "https://api.odnoklassniki.ru/fb.do?";

        private const string REDIRECT = "http://static.example/OK/index.html";
        private const string PROFILE_FORMAT = "uid,name,pic_1,first_name,last_name,gender,birthday";

        private string _publicKey;
        private string _refreshToken;

        public override SocialNetworkId SocialNetworkId
        {
            get
            {
                return SocialNetworkId.Ok;
            }
        }

        public override LoginResponse GetAuthData()
        {
            LoginResponse result = base.GetAuthData();
            result.SocialNetworkId = SocialNetworkId.Ok;
            return result;
        }

        public override void Initialize(SocialNetworkConfig data, float timeout)
        {
            base.Initialize(data, timeout);
            _publicKey = data.PublicKey;
        }

        public override void Login(Action<LoginResponse> callback)
        {
            OkLoginData loginData = LoadLoginData();

            if (loginData == null)
            {
                DefaultLogin(callback);
            }
            else
            {
                _refreshToken = loginData.RefreshToken;
                _userId = loginData.UserId;

                CheckToken(loginData.AccessToken, loginData.UserId, (result) =>
                    {
                        LoginResponse response = new LoginResponse();
                        switch(result.Code)
                        {

                            case 10:
                            {
                                _accessToken = loginData.AccessToken;
                                OkRefreshTokenResponse okResult = result as OkRefreshTokenResponse;
                                if (okResult != null)
                                {
                                    _accessToken = okResult.AccessToken;
                                }

                                _refreshToken = loginData.RefreshToken;
                                _userId = loginData.UserId;

                                response.Text = "RestoreSession";
                                IsLogined = true;
                                response.Code = 10;
                                response.AccessToken = _accessToken;
                                response.UserId =_userId;
                                response.SocialNetworkId = SocialNetworkId.Ok;
                                break;
                            }
                            case -12:
                            {
                                response.Code = result.Code;
                                response.Text = result.Text;
                                break;
                            }
                            case -11:
                            {
                                DefaultLogin(callback);
                                return;
                            }
                        }
                        callback(response);
                        return;
                    });
            }
        }

        public override void Logout(Action<Response> callback)
        {
            _accessToken = string.Empty;
            IsLogined = false;

            _userId = string.Empty;
            _refreshToken = string.Empty;

            ClearLoginData();
            Response result = new Response();
            result.Code = 10;
            ResetCookes(() =>
            {
                callback(result);
            });
        }

        public override void CheckToken(string accessToken, string userId, Action<Response> callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                {"application_key", _publicKey},
                {"access_token", accessToken},
            };

            string requestUrl = PrepareRequset(methodName: "users.getCurrentUser", args: parameters);

            HttpRequest request = new HttpRequest
            {
                Url = requestUrl
            };

            StartWebRequest(request: request, callback: (HttpResponse httpResponse) =>
                {
                    OnCheckTokenRequestFinished(httpResponse, userId, callback);
                });
        }

        public override void PostWall(PostWallData post, Action<Response> callback)
        {
            string text;
            string link;
            string picture;
            string source;
            string appTitle = string.Empty;
            post.GetData(SocialNetworkId.Ok, out text, out link, out picture, out source);

            if (post.AdditionalData.ContainsKey(AdditionalPostDataType.AppTitle))
            {
                appTitle= post.AdditionalData[AdditionalPostDataType.AppTitle];
            }

            string appKey = _appKey;

            MediaPostAttachment attachment = new MediaPostAttachment();
            attachment.App.Images[0].Url = picture;
            attachment.App.Images[0].Title = appTitle;
            attachment.App.Images[0].Mark = "mark";
            attachment.App.Text = string.Empty;
            attachment.Text.Text = text;

            string attachmentJson = attachment.ToJsonString();

            string signature = CalcMd5("st.attachment=" + attachmentJson + "st.return=" + OkAdapter.REDIRECT + appKey);
            StringBuilder requestUrl = new StringBuilder();

            requestUrl.Append("http://connect.ok.ru/dk?");
            requestUrl.Append("st.cmd=WidgetMediatopicPost");
            requestUrl.AppendFormat("&st.app={0}", _appId);
            requestUrl.AppendFormat("&st.attachment={0}",UnityEngine.WWW.EscapeURL( attachmentJson));
            requestUrl.AppendFormat("&st.return={0}",UnityEngine.WWW.EscapeURL( OkAdapter.REDIRECT));
            requestUrl.AppendFormat("&st.popup={0}","on");
            requestUrl.AppendFormat("&st.silent={0}","on");
            requestUrl.AppendFormat("&st.signature={0}",signature);

            string url = requestUrl.ToString();

            CreateWebView(
                url: url,
                redirectUrl: REDIRECT,
                socialNetworkType: SocialNetworkId.Ok,
                callback: (result) =>
                {
                    OnPostWallWebViewFinished(result, callback);
                });
        }

        public override void Invite(InviteData invite, Action<Response> callback)
        {
            callback(new Response(){Text = "Not supported"});
        }

        public override void AppRequest(InviteData requestData, Action<Response> callback)
        {
            Response response = new Response();

            response.Text = "Unsupported";
            callback(response);
        }

        public override void GetFriends(Action<FriendsResponse> callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                {"access_token", _accessToken},
                { "application_key", _publicKey},
            };
            
            string requestUrl = PrepareRequset(methodName: "friends.get", args: parameters);

            HttpRequest request = new HttpRequest
            {
                Url = requestUrl
            };
            
            StartWebRequest(request: request, callback: (HttpResponse httpReponse) =>
            {
                OnGetFriendsFinished(httpReponse, false, callback);
            });
        }

        public override void GetAppFriends(Action<FriendsResponse> callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "access_token", _accessToken},
                { "application_key", _publicKey},
            };
            
            string requestUrl = PrepareRequset(methodName: "friends.getAppUsers", args: parameters);

            HttpRequest request = new HttpRequest
            {
                Url = requestUrl
            };
            
            StartWebRequest(request: request, callback: (HttpResponse httpReponse) =>
                {
                    OnGetFriendsFinished(httpReponse, true, callback);
                });
        }

        public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                {"application_key", _publicKey},
                {"access_token", _accessToken},
            };
            string requestUrl = PrepareRequset(methodName: "users.getCurrentUser", args: parameters);

            HttpRequest request = new HttpRequest
            {
                Url = requestUrl
            };

            StartWebRequest(request: request, callback: (HttpResponse httpResponse) =>
                {
                    OnGetUserProfileFinished(httpResponse, callback);
                });
        }

        private void OnPostWallWebViewFinished(string data, Action<Response> callback)
        {
            Response result = new Response();

            if (string.IsNullOrEmpty(data))
            {
                callback(result);
                return;
            }

            string redirectUrl = OkAdapter.REDIRECT + "?result=";
            string responseJson = UnityEngine.WWW.UnEscapeURL(data).Replace(redirectUrl, string.Empty);

            MediapostWebViewResponse response = new MediapostWebViewResponse();

            response.ReadFromJsonString(responseJson);

            if (response.Type == "success")
            {
                result.Code = 10;
            }

            callback(result);
        }

        private void OnGetFriendsFinished(HttpResponse httpResponse, bool inApp, Action<FriendsResponse> callback)
        {
            FriendsResponse result = new FriendsResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    string responceString;
                    if (inApp == false)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("{");
                        sb.AppendFormat("\"uids\":{0}", httpResponse.www.text);
                        sb.Append("}");
                        responceString = sb.ToString();
                    }
                    else
                    {
                        responceString = httpResponse.www.text;
                    }

                    OkAppFriendsList root = new OkAppFriendsList();

                    root.ReadFromJson(new JSON(responceString));
                    if (root.Uids == null)
                    {
                        result.Code = -11;
                        result.Text = httpResponse.www.text;
                        break;
                    }
                    if (root.Uids.Length > 0)
                    {
                        string[] uids = root.Uids;
                        string uidsStr = string.Empty;
                        
                        int firstIndex = 0;
                        int lastIndex = uids.Length;
                        
                        if (uids.Length > 100)
                        {
                            lastIndex = UnityEngine.Random.Range(100, uids.Length);
                            firstIndex = lastIndex - 100;
                        }
                        
                        for (int i = firstIndex; i < lastIndex; i++)
                        {
                            uidsStr += uids[i] + ",";
                        }

                        Dictionary<string, string> parameteres = new Dictionary<string, string>()
                        {
                            {"access_token", _accessToken},
                            {"application_key", _publicKey},
                            {"fields", OkAdapter.PROFILE_FORMAT},
                            {"uids", uidsStr.Trim(',')},
                            {"format", "JSON"}
                        };

                        string requestUrl = PrepareRequset(methodName: "users.getInfo", args: parameteres);

                        HttpRequest request = new HttpRequest
                        {
                            Url = requestUrl
                        };

                        StartWebRequest(request: request, callback: (HttpResponse httpResponseGetProfiles) =>
                        {
                            OnGetFriendsProfilesFinished(httpResponseGetProfiles, callback);
                        });
                    }
                    else
                    {
                        result.Code = 10;
                        result.Text = "no friends";
                        result.Friends = new List<SocialProfile>();
                        callback(result);
                    }
                    return;
                }
                case HttpResponseType.Error:
                {
                    result.Code = -11;
                    result.Text = httpResponse.www.error;
                    break;
                }

                case HttpResponseType.Timeout:
                {
                    result.Code = -12;
                    result.Text = "Timeout";
                    break;
                }
            }
            
            callback(result);
        }

        private void OnGetFriendsProfilesFinished(HttpResponse httpResponse, Action<FriendsResponse> callback)
        {
            FriendsResponse result = new FriendsResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    JSON json = new JSON(httpResponse.www.text);
                    if (json.fields.ContainsKey("error_code"))
                    {
                        result.Code = -11;
                        result.Text = httpResponse.www.text;
                    }
                    else
                    {
                        result.Code = 10;
                        
                        StringBuilder sb = new StringBuilder();
                        sb.Append("{");
                        sb.AppendFormat("\"profiles\":{0}", httpResponse.www.text);
                        sb.Append("}");
                        string responseString =sb.ToString();
                        
                        OkUserInfoRoot okUserInfoRoot= new OkUserInfoRoot();
                        Log.Info(responseString, LogContext.Default);
                        okUserInfoRoot.ReadFromJson(new JSON(responseString));

                        List<SocialProfile> profiles = new List<SocialProfile>();

                        foreach (OkSocialProfle profle in okUserInfoRoot.Profiles)
                        {
                            profiles.Add((SocialProfile)profle);
                        }

                        result.Friends = profiles;
                    }
                    break;
                case HttpResponseType.Timeout:
                    result.Code = -12;
                    result.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    result.Code = -11;
                    result.Text = httpResponse.www.error;
                    break;
            }
            
            callback(result);
        }

        private void OnCheckTokenRequestFinished(HttpResponse httpResponse, string id, Action<Response> callback)
        {
            Response result = new Response();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    if (httpResponse.www.text.Contains("error") == true)
                    {
                        RefreshToken(callback: callback);
                    }
                    else
                    {
                        OkSocialProfle profile = new OkSocialProfle();
                        profile.ReadFromJson(new JSON(httpResponse.www.text));
                        if (profile.Uid == id)
                        {
                            result.Code = 10;
                            result.Text = httpResponse.www.text;
                            _userProfile = (SocialProfile)profile;
                        }
                        callback(result);
                    }
                    return;
                }
                case HttpResponseType.Error:
                {
                    result.Code = -11;
                    result.Text = httpResponse.www.error;
                    break;
                }
                case HttpResponseType.Timeout:
                {
                    result.Code = -12;
                    result.Text = "Timeout";
                    break;
                }
            }
            callback(result);
        }

        private void RefreshToken(Action<Response> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField("refresh_token", _refreshToken);
            form.AddField("grant_type", "refresh_token");
            form.AddField("client_id", _appId);
            form.AddField("client_secret", _appKey);

            HttpRequest request = new HttpRequest
            {
                Url = OkAdapter.OK_TOKEN_URL,
                Form = form
            };

            StartWebRequest(request: request, callback: (HttpResponse httpResponse) =>
                {
                    Response result = new Response();
                    switch (httpResponse.Type)
                    {
                        case HttpResponseType.Success:
                            {
                                result = (new OkRefreshTokenResponse());
                                result.Code = 10;
                                result.Text = httpResponse.www.text;
                                OkTokenResponce tokenResponce = new OkTokenResponce();

                                tokenResponce.ReadFromJson(new JSON(httpResponse.www.text));
                                if (string.IsNullOrEmpty(tokenResponce.AccessToken))
                                {
                                    result.Code = -11;
                                    callback(result);
                                    break;
                                }
                                _accessToken = tokenResponce.AccessToken;
                                OkLoginData loginData = new OkLoginData();
                                loginData.AccessToken = _accessToken;
                                loginData.RefreshToken = _refreshToken;
                                loginData.UserId = _userId;

                                SaveLoginData(loginData);
                                (result as OkRefreshTokenResponse).AccessToken = tokenResponce.AccessToken;
                                GetUserProfile(new GetProfileOptions(), (profileResponse) => {
                                    if (profileResponse.Code == 10)
                                    {
                                        callback(result);
                                    }
                                    else
                                    {
                                        result.Code = profileResponse.Code;
                                        callback(result);
                                    }
                                });                                
                             
                                break;
                            }
                        case HttpResponseType.Error:
                            {
                                result.Code = -11;
                                result.Text = httpResponse.www.error;
                                callback(result);
                                break;
                            }
                        case HttpResponseType.Timeout:
                            {
                                result.Code = -12;
                                result.Text = "Timeout";
                                callback(result);
                                break;
                            }
                        default:
                            callback(result);
                            break;
                    }
                });
        }

        private void OnGetUserProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
        {
            ProfileResponse result = new ProfileResponse();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    result.Text = httpResponse.www.text;
                    JSON json = new JSON(httpResponse.www.text);
                    if (json.fields.ContainsKey("error_code"))
                    {
                        result.Code = -11;
                        break;
                    }
                    result.Code = 10;
                    OkSocialProfle profile = new OkSocialProfle();

                    profile.ReadFromJson(new JSON(httpResponse.www.text));
                    result.Profile = (SocialProfile)profile;

                    _userProfile = result.Profile;
                    break;
                case HttpResponseType.Timeout:
                    result.Code = -12;
                    result.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    result.Code = -11;
                    result.Text = httpResponse.www.error;
                    break;
            }
            callback(result);
        }

        private void DefaultLogin(Action<LoginResponse> callback)
        {
            StringBuilder loginUrlBuilder = new StringBuilder(OkAdapter.OK_LOGIN);
            loginUrlBuilder.AppendFormat("?client_id={0}", _appId);
            loginUrlBuilder.AppendFormat("&redirect_uri={0}", OkAdapter.REDIRECT);
            loginUrlBuilder.AppendFormat("&scope={0}", _scope);
            loginUrlBuilder.Append("&response_type=code&layout=m");
            CreateWebView(
                url: loginUrlBuilder.ToString(), socialNetworkType: SocialNetworkId.Ok, callback: (webViewResult) =>
                    {
                        this.GetTokenCallback(webViewResult, callback);
                    });
        }

        private void GetTokenCallback(string webViewResult, Action<LoginResponse> callback)
        {
            string code = string.Empty;
            char[] separatorsParams = { '#', '&', '?' };
            char[] separatorOptions = { '=' };
            if (string.IsNullOrEmpty(webViewResult) == true)
            {
                LoginResponse res = new LoginResponse {Code = -13};
                callback(res);
                return;
            }

            string[] triggerData = webViewResult.Split(separatorsParams);
            foreach (string data in triggerData)
            {
                string[] options = data.Split(separatorOptions);
                if (options.Length == 2 && options[0] == "code")
                {
                    code = options[1];
                    break;
                }
            }

            if (string.IsNullOrEmpty(code) == true)
            {
                LoginResponse errorResponse = new LoginResponse { Text = "Cannot find code"};
                callback(errorResponse);
                return;
            }

            WWWForm form = new WWWForm();
            form.AddField("code", code);
            form.AddField("redirect_uri", OkAdapter.REDIRECT);
            form.AddField("grant_type", "authorization_code");
            form.AddField("client_id", _appId);
            form.AddField("client_secret", _appKey);

            HttpRequest request = new HttpRequest
            {
                Url = OK_TOKEN_URL,
                Form = form
            };

            StartWebRequest(request: request, callback: (HttpResponse httpResponse) =>
                {
                    this.OnTokenRequestFinished(httpResponse, callback);
                });
        }

        private void OnTokenRequestFinished(HttpResponse httpResponse, Action<LoginResponse> callback)
        {
            LoginResponse response = new LoginResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    OkTokenResponce tokenResponse = new OkTokenResponce();

                    tokenResponse.ReadFromJson(new JSON(httpResponse.www.text));
                    _accessToken = tokenResponse.AccessToken;
                    _refreshToken = tokenResponse.RefreshToken;

                    GetUserProfile(new GetProfileOptions(), profileResponse =>
                        { this.OnGetTokenProfileFinished(profileResponse, callback); });
                    return;
                case HttpResponseType.Timeout:
                    response.Code = -12;
                    response.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    response.Code = -11;
                    response.Text = httpResponse.www.error;
                    break;
            }
            callback(response);
        }

        private void OnGetTokenProfileFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
        {
            LoginResponse response = new LoginResponse
            {
                Code = profileResponse.Code,
                Text = profileResponse.Text,
            };

            if (profileResponse.Code == 10)
            {
                OkLoginData loginData = new OkLoginData
                {
                    AccessToken = _accessToken,
                    RefreshToken = _refreshToken,
                    UserId = profileResponse.Profile.Uid,
                };
                _userId = profileResponse.Profile.Uid;
                
                response.UserId = _userId;
                response.SocialNetworkId = SocialNetworkId.Ok;
                SaveLoginData(loginData);
                IsLogined = true;

            }
            callback(response);
        }
        
        private void SaveLoginData(OkLoginData data)
        {
            string serialized = data.ToJsonString();
            PlayerPrefs.SetString(OK_KEY, Encrypt(serialized));
        }

        private OkLoginData LoadLoginData()
        {
            if (PlayerPrefs.HasKey(OK_KEY) == false)
            {
                return null;
            }

            string json = Decrypt(PlayerPrefs.GetString(OK_KEY));
           
            if (string.IsNullOrEmpty(json) == true)
            {
                return null;
            }

            OkLoginData result = new OkLoginData();
            result.ReadFromJson(new JSON(json));
            return result;
        }

        public override void ClearLoginData()
        {
            PlayerPrefs.DeleteKey(OK_KEY);
        }

        private string PrepareRequset(string methodName, Dictionary<string, string> args)
        {
            Dictionary<string, string> newParam = new Dictionary<string, string>(args.Count + 1);
            foreach (var kvp in args)
            {
                newParam.Add(kvp.Key, kvp.Value);
            }
            
            newParam.Add("method", methodName);
            
            Dictionary<string, string> reducedParam = new Dictionary<string, string>(newParam);
            reducedParam.Remove("access_token");

            string[] keyValues = new string[reducedParam.Count];

            List<string> keys = new List<string>(reducedParam.Keys);
            for (int i = 0; i < keyValues.Length; i++)
            {
                keyValues[i] = String.Format("{0}={1}", keys[i], reducedParam[keys[i]]);
            }

            for (int i = 0; i < keyValues.Length; i++)
            {
                Log.Info(keyValues[i], LogContext.Default);
            }
            
            Array.Sort(keyValues);
            
            for (int i = 0; i < keyValues.Length; i++)
            {
                Log.Info(keyValues[i], LogContext.Default);
            }

            StringBuilder sb = new StringBuilder();
            foreach (var kv in keyValues)
            {
                sb.Append(kv);
            }

            StringBuilder requestUrl = new StringBuilder();
            requestUrl.Append(OK_API);
            foreach (var kvp in newParam)
            {
                requestUrl.AppendFormat("{0}={1}&",kvp.Key, kvp.Value);
            }
            
            Log.Info(sb.ToString(), LogContext.Default);
            
            string hash = CalcMd5(sb + CalcMd5(args["access_token"] + _appKey));
            
            requestUrl.AppendFormat("sig={0}",hash);

            return requestUrl.ToString();
        }

        private string CalcMd5(string input)
        {
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                result.Append(hash[i].ToString("x2"));
            }

            return result.ToString();
        }
    }
}
