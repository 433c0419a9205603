/*
 * Connects the shared SocialNetworkAdapter contract to VK: login and logout, wall posts, app
 * requests and invites, friend lists and profile lookups. Most operations build a VK method URL
 * with PrepareRequest and send it through StartWebRequest. The reply's HttpResponseType (success,
 * error or timeout) is then turned into a Response code for the caller's callback. Login first
 * tries a session saved encrypted in PlayerPrefs and checks it with users.get. If that fails it
 * falls back to SDK login, whose result arrives through the static VkApi events subscribed in
 * Initialize; those handlers share the pending-callback fields with a pause-driven timeout
 * coroutine. Request and invite sends go through VkApi.Call instead, and may open a web view for
 * confirmation when VK answers with error code 17.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Configs.SocialNetworks;
using JsonObject;
using SocialNetworks.Adapters.ConcreteAdapters.Vk;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils.Extensions.Coroutines;

using Error = com.playGenesis.VkUnityPlugin.Error;
using VkResponseRaw = com.playGenesis.VkUnityPlugin.VkResponseRaw;
using VkApi = com.playGenesis.VkUnityPlugin.VkApi;
using ErrorInfo = com.playGenesis.VkUnityPlugin.ErrorInfo;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// Several fields carry state from an asynchronous step to its callback, and each holds a
    /// single pending callback. Starting a second login, logout or app request before the first
    /// finishes replaces the stored callback.
    /// </summary>
    public class VkAdapter : SocialNetworkAdapter
    {
        /// <summary>
        /// PlayerPrefs key for the encrypted auth data; SaveLoginData, LoadAuthData and
        /// ClearLoginData all use this same key.
        /// </summary>
        private const string VK_KEY = "VK";

        /// <summary>
        /// Field list sent to users.get for the current user, for token checks and for friend
        /// profiles, so VkPesonResponce always parses the same shape.
        /// </summary>
        private const string PROFILE_FORMAT = "first_name,last_name,photo_medium,sex,bdate,city,country";
        private const string USERS_GET = "users.get";
        /// <summary>
        /// Base URL that PrepareRequest puts in front of the method name, unless VK_API_URL is set
        /// or the caller passes isAddVkApi as false.
        /// </summary>
        private const string VKAPI = "https://api.vk.com/method/";
        /// <summary>
        /// Sent as the v parameter on the requests that include it.
        /// </summary>
        private const string API_VERSION = "5.37";
        
        /// <summary>
        /// Callback of the running AppRequest cycle. OnRequestCallback reads it after every send,
        /// so AppCicleRequest stores it before calling VkApi.Call.
        /// </summary>
        private Action<Response> _callbackRequest;
        /// <summary>
        /// Set when SDK login begins and cleared by each of the three SDK event handlers.
        /// OnApplicationPause and WaitCallback read it to tell whether a login is still waiting for
        /// an answer.
        /// </summary>
        private bool _isLoginWithSdkStarted;
        /// <summary>
        /// Becomes true once any recipient in the current AppRequest cycle has been sent a request.
        /// When the cycle stops early, this decides whether the caller gets OK or failure.
        /// </summary>
        private bool _isOneSuccessRequest;
        /// <summary>
        /// Stops OnApplicationPause from starting a second WaitCallback while one is already
        /// counting down.
        /// </summary>
        private bool _isWaitTimeOutStarted;
        private InviteData _requestData;
        /// <summary>
        /// Index into _requestData.UserIds of the recipient being sent. AppRequest sets it to -1 so
        /// that the first increment lands on 0.
        /// </summary>
        private int _requestIndex;
        /// <summary>
        /// Pending SDK login callback. It receives "access_token=..." on success, or null on denial
        /// or timeout.
        /// </summary>
        private Action<string> _sdkLoginCallback;
        /// <summary>
        /// Pending SDK logout callback; it runs when the LoggedOut event fires.
        /// </summary>
        private Action _sdkLogoutCallback;

        public override SocialNetworkId SocialNetworkId { get { return SocialNetworks.SocialNetworkId.Vk; } }

        /// <summary>
        /// The VkApi events are static, so these handlers stay attached, and keep this adapter
        /// reachable, until Dispose removes them. Calling Initialize twice without Dispose attaches
        /// each handler twice.
        /// </summary>
        public override void Initialize(SocialNetworkConfig data, float timeout)
        {
            base.Initialize(data, timeout);

            VkApi.LoggedIn += VkApiInstance_LoggedIn;
            VkApi.LoggedOut += VkApiInstance_LoggedOut;
            VkApi.AccessDenied += VkApiInstance_AccessDenied;
        }

        /// <summary>
        /// Removes exactly the three handlers that Initialize attached.
        /// </summary>
        public override void Dispose()
        {
            Log.Info("dispose vk adapter", LogContext.SocialNetworks);
            
            VkApi.LoggedIn  -= VkApiInstance_LoggedIn;
            VkApi.LoggedOut -= VkApiInstance_LoggedOut;
            VkApi.AccessDenied -= VkApiInstance_AccessDenied;
        }

        /// <summary>
        /// Takes the base auth data and stamps it with the VK network id.
        /// </summary>
        public override LoginResponse GetAuthData()
        {
            var result = base.GetAuthData();
            result.SocialNetworkId = SocialNetworks.SocialNetworkId.Vk;
            return result;
        }

        /// <summary>
        /// A saved session is restored only if users.get still accepts its token and returns the
        /// saved user id. Without saved data, or when the check fails, SDK login runs instead. A
        /// timeout is reported as a timeout and does not fall back to SDK login.
        /// </summary>
        public override void Login(Action<LoginResponse> callback)
        {
            var authData = LoadAuthData();
            if (authData == null)
            {
                DefaultLogin(callback);
                return;
            }

            CheckToken(authData.AccessToken, authData.UserId, checkTokenResult =>
            {
                var response = new LoginResponse();
                switch (checkTokenResult.Code)
                {
                    case Response.RESULT_STATUS_OK:
                    {
                        response.Code = Response.RESULT_STATUS_OK;
                        IsLogined = true;

                        // The fields are assigned only after the check succeeds, so a rejected
                        // token never becomes the active one.
                        _accessToken = authData.AccessToken;
                        _userId = authData.UserId;

                        response.UserId = _userId;
                        response.AccessToken = _accessToken;
                        response.SocialNetworkId = SocialNetworks.SocialNetworkId.Vk;
                        response.Text = "Restored session";
                    } break;
                    
                    case Response.RESULT_STATUS_TIMEOUT:
                    {
                        response.Code = Response.RESULT_STATUS_TIMEOUT;
                        response.Text = "Timeout";
                    } break;
                    
                    case Response.RESULT_STATUS_FAILURE:
                    {
                        // DefaultLogin invokes the callback itself, so this return skips the
                        // shared invoke below. Any code matching none of these cases reaches that
                        // invoke with the response left at its defaults.
                        DefaultLogin(callback);
                        return;
                    }
                }

                callback.Invoke(response);
            });
        }

        /// <summary>
        /// Ignores any saved session and always asks the SDK to log in. The SDK result goes through
        /// GetTokenCallback, just as in DefaultLogin.
        /// </summary>
        public override void LoginForce(Action<LoginResponse> callback)
        {
            LoginWithSdk(result =>
            {
                GetTokenCallback(result, callback);
            });
        }

        /// <summary>
        /// Clears local state and saved data at once, then logs out through the SDK after a delay.
        /// The callback receives OK only when the SDK raises LoggedOut.
        /// </summary>
        public override void Logout(Action<Response> callback)
        {
            IsLogined = false;
            _accessToken = string.Empty;
            _userId = string.Empty;
            ClearLoginData();

            var response = new Response
            {
                Code = Response.RESULT_STATUS_OK
            };
            
            LogoutWithSdkDelay(callback, response).Execute(ExecutingSpace.Global);
        }

        /// <summary>
        /// After 0.3 seconds it hands the callback to LogoutWithSdk. VkApiInstance_LoggedOut then
        /// invokes it.
        /// </summary>
        private IEnumerator LogoutWithSdkDelay(Action<Response> callback, Response response)
        {
            yield return new WaitForSeconds(0.3f);
            
            LogoutWithSdk(() =>
            {
                callback.Invoke(response);
            });
        }

        /// <summary>
        /// Chooses among three posting routes by image URL. An empty URL gives a text-only post. A
        /// URL containing "photo-" is attached as it is. Any other URL is uploaded through
        /// UploadPhoto first, and the photo id it returns is attached.
        /// </summary>
        public override void PostWall(PostWallData post, Action<Response> callback)
        {
            string message;
            string link;
            string description;
            string imageUrl;
            
            post.GetData(SocialNetworks.SocialNetworkId.Vk, out message, out link, out imageUrl, out description);

            // The link is appended to the message text and is also passed on separately to be
            // attached. When the link is empty, the message ends with a single space.
            message += " " + link;

            if (string.IsNullOrEmpty(imageUrl))
            {
                PerformWallPost(message, link, string.Empty, callback);
                return;
            }

            if (imageUrl.Contains("photo-"))
            {
                PerformWallPost(message, link, imageUrl, callback);
            }
            else
            {
                // On success, UploadPhoto returns the saved photo's id in Text. Any other result
                // is passed back unchanged and no post is made.
                this.UploadPhoto(imageUrl, uploadResult =>
                {
                    switch (uploadResult.Code)
                    {
                        case Response.RESULT_STATUS_OK:
                        {
                            PerformWallPost(message, link, uploadResult.Text, callback);
                        } break;
                        
                        default:
                        {
                            callback.Invoke(uploadResult);
                        } break;
                    }
                });
            }
        }
		
        /// <summary>
        /// Sends one request per entry in UserIds, one after another. Resetting the index and the
        /// success flag keeps state from an earlier cycle from carrying over.
        /// </summary>
        public override void AppRequest(InviteData requestData, Action<Response> callback)
        {
            _requestData = requestData;
            _requestIndex = -1;
            _isOneSuccessRequest = false;

            AppCicleRequest(callback);
        }

        /// <summary>
        /// Each call moves to the next recipient. For three ids, calls with index 0, 1 and 2 send
        /// requests, and the call with index 3 reports OK. An empty UserIds array reports OK on the
        /// first call without sending anything.
        /// </summary>
        public void AppCicleRequest(Action<Response> callback)
        {
            _callbackRequest = callback;
            _requestIndex++;

            string uid;
            string text;
            string blockedText;

            _requestData.GetData(SocialNetworks.SocialNetworkId.Vk, out text, out blockedText);
            
            if (_requestData.UserIds.Length > 0 && _requestIndex < _requestData.UserIds.Length)
            {
                uid = _requestData.UserIds[_requestIndex];
            }
            else if (_requestIndex >= _requestData.UserIds.Length)
            {
                callback.Invoke(new Response {Code = Response.RESULT_STATUS_OK});
                return;
            }
            else
            {
                callback.Invoke(new Response {Code = 0});
                return;
            }

            // Passing false to PrepareRequest leaves out the base URL, so only the method name and
            // query string go to VkApiInstance.Call. The text value is not escaped here.
            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"text", text},
                {"type", "request"},
                {"user_id", uid},
                {"v", API_VERSION}
            };

            var request = new HttpRequest()
            {
                Url = PrepareRequest("apps.sendRequest", parameters, false)
            };

            VkApi.VkApiInstance.Call(request.Url, OnRequestCallback);
        }
        
        /// <summary>
        /// Decides whether the cycle continues. An empty error code counts as success and moves to
        /// the next recipient. Error code 17 opens a web view at the redirect_uri taken from the
        /// error. Any other error stops the cycle. For example, with ids A, B and C, if A succeeds
        /// and B fails, OK is reported and C is never sent.
        /// </summary>
        private void OnRequestCallback(VkResponseRaw vkResponseRaw, object[] objects)
        {
            var json = new JSON(vkResponseRaw.text);
            var error = Error.Deserialize(vkResponseRaw.text);
            
            if (error.error_code == "17")
            {
                Log.Info("Need to approve, open redirect:");

                CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html",
                    SocialNetworks.SocialNetworkId.Vk, (s) =>
                    {
                        Log.Info("CALLBACK RESULT: " + s);

                        // The web view's final URL containing success=1 is taken as confirmation.
                        // The same raw request is then sent again.
                        if (s.Contains("success=1"))
                        {
                            Log.Info("User approve with invite. Send!");
                            
                            // The reply to the repeated send is not examined. The recipient counts
                            // as a success and the cycle moves on.
                            VkApi.VkApiInstance.Call(vkResponseRaw.request, (a, b) =>
                            {
                                _isOneSuccessRequest = true;
                                AppCicleRequest(_callbackRequest);
                            });
                        }
                        else
                        {
                            // When confirmation is declined, the cycle stops with OK if an earlier
                            // recipient succeeded, and with failure otherwise.
                            if (_callbackRequest != null)
								_callbackRequest.Invoke(!_isOneSuccessRequest 
									? new Response {Code = Response.RESULT_STATUS_FAILURE} 
									: new Response {Code = Response.RESULT_STATUS_OK });
                        }
                    });
            }
            else
            {
                if (string.IsNullOrEmpty(error.error_code))
                {
                    _isOneSuccessRequest = true;
                    AppCicleRequest(_callbackRequest);
                    return;
                }

                if (_callbackRequest != null)
                    _callbackRequest.Invoke(!_isOneSuccessRequest 
						? new Response {Code = Response.RESULT_STATUS_FAILURE} 
						: new Response {Code = Response.RESULT_STATUS_OK});
            }
        }

        /// <summary>
        /// Only the first entry in UserIds is used. An empty array returns the new Response at its
        /// defaults and sends nothing.
        /// </summary>
        public override void Invite(InviteData invite, Action<Response> callback)
        {
            var response = new Response();

            var uid = string.Empty;

            if (invite.UserIds.Length > 0)
            {
                uid = invite.UserIds[0];
            }
            else
            {
                callback.Invoke(response);
                return;
            }

            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"text", "Привет, мне нужна твоя помощь в игре!"},
                {"type", "invite"},
                {"user_id", uid},
                {"v", API_VERSION}
            };

            var request = new HttpRequest()
            {
                Url = PrepareRequest("apps.sendRequest", parameters, false)
            };
				
            // OnInviteCallback's boolean result becomes OK or failure on the same Response object,
            // which then goes to the caller.
            VkApi.VkApiInstance.Call(request.Url,
                (vkResponseRaw, objects) => 
                    OnInviteCallback(vkResponseRaw, objects, success =>
                {
                    if (success)
                    {
                        response.Code = Response.RESULT_STATUS_OK;
                    }
                    else
                    {
                        response.Code = Response.RESULT_STATUS_FAILURE;
                    }

                    callback.Invoke(response);
                 }));
 
        }

        /// <summary>
        /// Any reply other than error code 17 reports true. After code 17 the user must confirm in
        /// the web view. The error code in the reply to the repeated send then decides the result:
        /// none means true, and any code, or declining, means false.
        /// </summary>
        private void OnInviteCallback(VkResponseRaw vkResponseRaw, object[] objects, Action<bool> callback)
        {
            var json = new JSON(vkResponseRaw.text);
            var error = Error.Deserialize(vkResponseRaw.text);
            
            if (error.error_code == "17")
            {
                CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html",
                    SocialNetworks.SocialNetworkId.Vk, (s) =>
                    {
                        if (s.Contains("success=1"))
                        {
                            VkApi.VkApiInstance.Call(vkResponseRaw.request,
                                (innerResponse, innerObjects) =>
                                    {
                                        var innerError = Error.Deserialize(innerResponse.text);

                                        if (innerError != null && !string.IsNullOrEmpty(innerError.error_code))
                                        {
                                            callback.Invoke(false);
                                        }
                                        else
                                        {
                                            callback.Invoke(true);
                                        }
                                    });
                        }
                        else
                        {
                            callback.Invoke(false);
                        }
                    });
            }
            else
            {
                callback.Invoke(true);
            }
        }

        /// <summary>
        /// Sends a request to friends[0]. When the list is empty, it reports requestOnce at once,
        /// which is false on the first call. The chain continues only through the confirmation path
        /// in OnHelpRequestCallback.
        /// </summary>
        private void HelpRequestQuery(List<SocialProfile> friends, Action<bool> onRequestWindowClosed, bool requestOnce = false)
        {
            if (friends.Count <= 0)
            {
                onRequestWindowClosed.Invoke(requestOnce);
                return;
            }

            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"text", "Привет, мне нужна твоя помощь в игре!"},
                {"type", "request"},
                {"user_id", friends[0].Uid},
                {"v", API_VERSION}
            };
            var request = new HttpRequest()
            {
                Url = PrepareRequest("apps.sendRequest", parameters, false)
            };
				
            VkApi.VkApiInstance.Call(request.Url, (raw, objects) =>
            {
                OnHelpRequestCallback(raw, friends, requestOnce, onRequestWindowClosed);
            });
        }

        /// <summary>
        /// After confirmation, the request is sent again without waiting for a reply. The first
        /// friend is removed from the caller's list, which this method changes in place, and the
        /// next friend is tried with requestOnce set to true. A reply with no error code 17 ends
        /// the chain.
        /// </summary>
        private void OnHelpRequestCallback(VkResponseRaw vkResponseRaw, List<SocialProfile> friends,
            bool requestOnce, Action<bool> onRequestWindowClosed)
        {
            var json = new JSON(vkResponseRaw.text);
            var error = Error.Deserialize(vkResponseRaw.text);

            if (error.error_code == "17")
            {
                CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html",
                    SocialNetworks.SocialNetworkId.Vk, (s) =>
                    {
                        if (s.Contains("success=1"))
                        {
                            VkApi.VkApiInstance.Call(vkResponseRaw.request);
                            friends.RemoveAt(0);
                            HelpRequestQuery(friends, onRequestWindowClosed, true);
                        }
                        else
                        {
                            onRequestWindowClosed.Invoke(requestOnce);
                        }
                    });
            }
            else
            {
                onRequestWindowClosed.Invoke(requestOnce);
            }
        }

        /// <summary>
        /// Works in two steps: friends.get returns friend ids, then OnGetFriendsFinished fetches
        /// their profiles with users.get.
        /// </summary>
        public override void GetFriends(Action<FriendsResponse> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"v", API_VERSION}
            };

            var url = PrepareRequest("friends.get", parameters);

            var request = new HttpRequest
            {
                Url = url
            };

            StartWebRequest(request, httpResponse =>
            {
                OnGetFriendsFinished(httpResponse, callback);
            });
        }

        /// <summary>
        /// Same two-step flow as GetFriends, but the ids come from friends.getAppUsers and are
        /// parsed as GetAppFriendsResponce.
        /// </summary>
        public override void GetAppFriends(Action<FriendsResponse> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"v", API_VERSION}
            };
            
            var url = PrepareRequest("friends.getAppUsers", parameters);
            
            var request = new HttpRequest
            {
                Url = url
            };

            StartWebRequest(request, httpResponse =>
            {
                OnGetAppFriendsFinished(httpResponse, callback);
            });
        }

        /// <summary>
        /// users.get without user_ids describes the owner of the access token.
        /// OnGetUserProfileFinished takes the first element as the profile.
        /// </summary>
        public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"fields", PROFILE_FORMAT},
                {"access_token", _accessToken},
                {"v", API_VERSION}
            };

            var url = PrepareRequest(USERS_GET, parameters);
            
            var request = new HttpRequest
            {
                Url = url
            };

            StartWebRequest(request, httpResponse =>
            {
                OnGetUserProfileFinished(httpResponse, callback);
            });
        }

        /// <summary>
        /// Checks the token passed in, not the stored _accessToken. OnCheckTokenFinished compares
        /// the returned user with id.
        /// </summary>
        public override void CheckToken(string token, string id, Action<Response> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"fields", PROFILE_FORMAT},
                {"access_token", token},
                {"v", API_VERSION}
            };

            var url = PrepareRequest(USERS_GET, parameters);
            
            var request = new HttpRequest
            {
                Url = url
            };

            StartWebRequest(request, httpResponse =>
            {
                OnCheckTokenFinished(httpResponse, id, callback);
            });
        }

        /// <summary>
        /// On success, the first element of the parsed users.get reply becomes the profile and the
        /// raw body goes into Text. The log line runs for every response type.
        /// </summary>
        private void OnGetUserProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
        {
            var profResponse = new ProfileResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    profResponse.Code = Response.RESULT_STATUS_OK;
                    var personResponse = new VkPesonResponce();
                    var json = new JSON(httpResponse.www.text);
                    personResponse.ReadFromJson(json);
                    profResponse.Profile = personResponse.Response[0];
                    profResponse.Text = httpResponse.www.text;
                }
                break;

                case HttpResponseType.Error:
                {
                    profResponse.Code = Response.RESULT_STATUS_FAILURE;
                    profResponse.Text = httpResponse.www.error;
                }
                break;

                case HttpResponseType.Timeout:
                {
                    profResponse.Code = Response.RESULT_STATUS_TIMEOUT;
                }
                break;
            }

            Log.Info("user profile - " + httpResponse.www.text, LogContext.SocialNetworks);
            callback.Invoke(profResponse);
        }

        /// <summary>
        /// Parses the string from SDK login. It splits on #, &amp; and ?, then splits each piece on
        /// =, and the first access_token pair wins. For example, "access_token=abc" gives the pair
        /// ("access_token", "abc"), so the token is abc. Null or empty input means cancel. A string
        /// with no access_token pair returns the default LoginResponse.
        /// </summary>
        private void GetTokenCallback(string webViewString, Action<LoginResponse> callback)
        {
            var response = new LoginResponse();

            if (string.IsNullOrEmpty(webViewString))
            {
                response.Code = Response.RESULT_STATUS_CANCEL;
                response.Text = "Cancel";
                callback.Invoke(response);
                return;
            }

            var chars = new[] {'#', '&', '?'};
            var splitChars = new[] {'='};

            var args = webViewString.Split(chars);

            foreach (var s in args)
            {
                var splitted = s.Split(splitChars);

                // A piece that does not split into exactly two parts is skipped. This means a
                // value that itself contains = is not accepted.
                if (splitted.Length != 2 || splitted[0] != "access_token")
                    continue;

                _accessToken = splitted[1];
                // IsLogined and the token are set before the profile request finishes. The profile
                // request supplies the user id that the login response needs.
                IsLogined = true;

                GetUserProfile(new GetProfileOptions(), profileResponse =>
                {
                    OnGetUserProfileTokenFinished(profileResponse, callback);
                });

                return;
            }

            callback.Invoke(response);
        }

        /// <summary>
        /// On OK, stores the token and user id through SaveLoginData, sets _userId and caches the
        /// profile. On failure or timeout the caller gets only the matching code.
        /// </summary>
        private void OnGetUserProfileTokenFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
        {
            var response = new LoginResponse();

            switch (profileResponse.Code)
            {
                case Response.RESULT_STATUS_OK:
                {
                    var authData = new AuthData();
                    authData.AccessToken = _accessToken;
                    authData.UserId = profileResponse.Profile.Uid;

                    _userId = profileResponse.Profile.Uid;

                    SaveLoginData(authData);

                    response.Code = Response.RESULT_STATUS_OK;
                    response.AccessToken = _accessToken;
                    response.UserId = _userId;
                    response.SocialNetworkId = SocialNetworks.SocialNetworkId.Vk;
                    response.Text = profileResponse.Text;

                    _userProfile = profileResponse.Profile;
                }
                break;

                case Response.RESULT_STATUS_FAILURE:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                }
                break;

                case Response.RESULT_STATUS_TIMEOUT:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                }
                break;
            }
            
            callback.Invoke(response);
        }

        /// <summary>
        /// The response starts with Code 0. Code 0 stays when the request succeeds but returns no
        /// user, or a user whose Uid text differs from id.
        /// </summary>
        private void OnCheckTokenFinished(HttpResponse httpResponse, string id, Action<Response> callback)
        {
            var checkResponse = new Response {Code = 0};

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    var res = new VkPesonResponce();
                    var json = new JSON(httpResponse.www.text);
                    res.ReadFromJson(json);

                    if (res.Response.Length > 0 && res.Response[0].Uid.ToString() == id)
                    {
                        checkResponse.Code = Response.RESULT_STATUS_OK;
                        checkResponse.Text = httpResponse.www.text;

                        // Caches the profile from the check, so a restored session already has it
                        // without another request.
                        _userProfile = res.Response[0];
                    }
                } break;

                case HttpResponseType.Timeout:
                {
                    checkResponse.Code = Response.RESULT_STATUS_TIMEOUT;
                    checkResponse.Text = "Timeout";
                } break;

                case HttpResponseType.Error:
                {
                    checkResponse.Code = Response.RESULT_STATUS_FAILURE;
                    checkResponse.Text = httpResponse.www.text;
                } break;
            }

            callback.Invoke(checkResponse);
        }

        /// <summary>
        /// Same route as LoginForce; Login reaches it when there is no saved session or the saved
        /// one is rejected.
        /// </summary>
        private void DefaultLogin(Action<LoginResponse> callback)
        {
            LoginWithSdk(result =>
            {
                GetTokenCallback(result, callback);
            });
        }

        /// <summary>
        /// On success with ids, this method does not call the callback.
        /// OnGetFriendsProfilesFinished calls it after the second request. Every other branch calls
        /// it here.
        /// </summary>
        private void OnGetFriendsFinished(HttpResponse httpResponse, Action<FriendsResponse> callback)
        {
            var response = new FriendsResponse();
            
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    var json = new JSON(httpResponse.www.text);
                    var idsResponse = new GetFriendsResponse();
                    idsResponse.ReadFromJson(json);

                    if (idsResponse.Items.Length > 0)
                    {
                        var s = string.Empty;

                        // At most 400 ids go into the single users.get call, and any beyond that
                        // are left out. The ids are joined with commas and the trailing comma is
                        // trimmed, so ids 5 and 7 become "5,7".
                        var count = Mathf.Min(idsResponse.Items.Length, 400);
                        for (int i = 0; i < count; i++)
                        {
                            s += idsResponse.Items[i] + ",";
                        }

                        var trimmedString = s.Trim(',');
                        var parameters = new Dictionary<string, string>
                        {
                            {"fields", PROFILE_FORMAT},
                            {"v", API_VERSION},
                            {"access_token", _accessToken},
                            {"user_ids", trimmedString}
                        };

                        var url = PrepareRequest(USERS_GET, parameters);
                        
                        var request = new HttpRequest
                        {
                            Url = url
                        };

                        StartWebRequest(request, httpResponseProfiles =>
                        {
                            OnGetFriendsProfilesFinished(httpResponseProfiles, callback);
                        });
                    }
                    else
                    {
                        // No friends is still a success, reported with an empty list.
                        response.Code = Response.RESULT_STATUS_OK;
                        response.Text = "no friends";
                        
                        var personResponse = new VkPesonResponce();
                        personResponse.ReadFromJson(json);


                        var friends = new List<SocialProfile>();
                        response.Friends = friends;
                        
                        callback.Invoke(response);
                    }
                } break;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                    callback.Invoke(response);
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.text;
                    callback.Invoke(response);
                } break;
            }
        }

        /// <summary>
        /// Follows the same flow as OnGetFriendsFinished, including the 400-id cap. Only the parser
        /// differs: ids are read from GetAppFriendsResponce.Response.
        /// </summary>
        private void OnGetAppFriendsFinished(HttpResponse httpResponse, Action<FriendsResponse> callback)
        {
            var response = new FriendsResponse();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    var json = new JSON(httpResponse.www.text);
                    var idsResponse = new GetAppFriendsResponce();
                    idsResponse.ReadFromJson(json);

                    if (idsResponse.Response.Length > 0)
                    {
                        var s = string.Empty;

                        var count = Mathf.Min(idsResponse.Response.Length, 400);
                        for (int i = 0; i < count; i++)
                        {
                            s += idsResponse.Response[i] + ",";
                        }

                        var trimmedString = s.Trim(',');
                        var parameters = new Dictionary<string, string>
                        {
                            {"fields", PROFILE_FORMAT},
                            {"v", API_VERSION},
                            {"access_token", _accessToken},
                            {"user_ids", trimmedString}
                        };

                        var url = PrepareRequest(USERS_GET, parameters);
                        
                        var request = new HttpRequest
                        {
                            Url = url
                        };

                        StartWebRequest(request, httpResponseProfiles =>
                        {
                            OnGetFriendsProfilesFinished(httpResponseProfiles, callback);
                        });
                    }
                    else
                    {
                        response.Code = Response.RESULT_STATUS_OK;
                        response.Text = "no friends";
                        
                        var personResponse = new VkPesonResponce();
                        personResponse.ReadFromJson(json);

                        var friends = new List<SocialProfile>();
                        response.Friends = friends;
                        
                        callback.Invoke(response);
                    }
                } break;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                    callback.Invoke(response);
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.text;
                    callback.Invoke(response);
                } break;
            }
        }

        /// <summary>
        /// Copies every profile returned by users.get into the list. Error and timeout responses
        /// leave Friends unset.
        /// </summary>
        private void OnGetFriendsProfilesFinished(HttpResponse httpResponse, Action<FriendsResponse> callback)
        {
            var response = new FriendsResponse();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    response.Code = Response.RESULT_STATUS_OK;
                    response.Text = httpResponse.www.text;

                    var personResponse = new VkPesonResponce();
                    var json = new JSON(httpResponse.www.text);

                    personResponse.ReadFromJson(json);

                    var friends = new List<SocialProfile>();
                    for (int i = 0; i < personResponse.Response.Length; i++)
                    {
                        friends.Add(personResponse.Response[i]);
                    }

                    response.Friends = friends;
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.text;
                } break;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                } break;
            }

            callback.Invoke(response);
        }


        /// <summary>
        /// Only the message is URL-escaped, because PrepareRequest adds values unescaped.
        /// Attachments are joined with commas, photo first and then link: a picture id P and a link
        /// L give "P,L" after the trailing comma is trimmed. The attachments parameter is left out
        /// when both are empty.
        /// </summary>
        private void PerformWallPost(string message, string linkUrl, string pictureId, Action<Response> callback)
        {
            var escapedMessage = WWW.EscapeURL(message);
            
            var parameters = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"message", escapedMessage},
                {"v", API_VERSION}
            };

            var attachments = string.Empty;

            if (!string.IsNullOrEmpty(pictureId))
            {
                attachments += pictureId + ",";
            }

            if (!string.IsNullOrEmpty(linkUrl))
            {
                attachments += linkUrl + ",";
            }

            if (!string.IsNullOrEmpty(attachments))
            {
                parameters.Add("attachments", attachments.Trim(','));
            }

            var url = PrepareRequest("wall.post", parameters);
            
            var request = new HttpRequest
            {
                Url = url
            };

            StartWebRequest(request, httpResponse =>
            {
                OnPerformWallPostFinished(httpResponse, callback);
            });
        }

        /// <summary>
        /// Sends no access_token and passes the raw HttpResponse to the caller without interpreting
        /// it.
        /// </summary>
        public void PerformIsMember(string groupId, Action<HttpResponse> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"group_id", groupId},
                {"extended", "0"},
                {"v", API_VERSION}
            };
            
            var request = new HttpRequest();
            var url = PrepareRequest("groups.isMember", parameters);
            request.Url = url;

            StartWebRequest(request, callback);
        }

        /// <summary>
        /// Passes the raw HttpResponse to the caller. Checking whether the join succeeded is left
        /// to the caller.
        /// </summary>
        public void PerformJoinGroup(string groupId, Action<HttpResponse> callback)
        {
            var parameters = new Dictionary<string, string>
            {
                {"group_id", groupId},
                {"access_token", _accessToken},
                {"v", API_VERSION}
            };
            
            var request = new HttpRequest();
            var url = PrepareRequest("groups.join", parameters);
            request.Url = url;
            
            Log.Info("rquest: groups.join " + groupId);
            StartWebRequest(request, callback);
        }

        /// <summary>
        /// GetBaseResponeFromHttp on the base class turns the HTTP result into a Response.
        /// </summary>
        private void OnPerformWallPostFinished(HttpResponse httpResponse, Action<Response> callback)
        {
            var response = GetBaseResponeFromHttp(httpResponse);
            callback.Invoke(response);
        }

        /// <summary>
        /// The upload is a chain of steps: photos.getWallUploadServer, then a relay request that
        /// moves the picture to the upload URL, then photos.saveWallPhoto. The final step returns
        /// the photo id in Text.
        /// </summary>
        private void UploadPhoto(string pictureUrl, Action<Response> callback)
        {
            var getServerParams = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"v", API_VERSION}
            };

            var uploadServerUrl = PrepareRequest("photos.getWallUploadServer", getServerParams);
            
            var request = new HttpRequest
            {
                Url = uploadServerUrl
            };

            StartWebRequest(request, httpResponseUploadServer =>
            {
                OnGetUploadServerFinished(httpResponseUploadServer, pictureUrl, callback);
            });
        }

        /// <summary>
        /// On success, the upload URL from VK is escaped and passed as the dst query value. The
        /// source picture URL is passed as src, unescaped. UploadToServer then parses the relay's
        /// reply. Any other response type reports straight to the callback.
        /// </summary>
        private void OnGetUploadServerFinished(HttpResponse httpResponse, string pictureUrl,
            Action<Response> callback)
        {
            var response = new Response();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    var postResult = new VkUploadServerRoot();
                    postResult.ReadFromJson(new JSON(httpResponse.www.text));
                    
                    var fileName = WWW.EscapeURL(postResult.Response.UploadUrl);
                    
                    var resultingUrl = new System.Text.StringBuilder("http://wordgame.example/PostImage.ashx?src=");
                    resultingUrl.Append(pictureUrl);
                    resultingUrl.Append("&dst=");
                    resultingUrl.Append(fileName);

                    var request = new HttpRequest
                    {
                        Url = resultingUrl.ToString()
                    };

                    StartWebRequest(request, httpResponseCut => { UploadToServer(httpResponseCut, callback); });
                } break;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    callback.Invoke(response);
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.error;
                    callback.Invoke(response);
                } break;

                default: callback.Invoke(response);
                    break;
            }
        }

        /// <summary>
        /// Reads server, photo and hash from the relay's JSON and passes them to
        /// photos.saveWallPhoto. This request carries no v parameter.
        /// </summary>
        private void UploadToServer(HttpResponse httpResponse, Action<Response> callback)
        {
            var response = new Response();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    var result = new UploadResult();
                    result.ReadFromJson(new JSON(httpResponse.www.text));
                    Log.Info(httpResponse.www.text);

                    var parameters = new Dictionary<string, string>();
                    parameters.Add("server", result.Server.ToString());
                    parameters.Add("photo", result.Photo);
                    parameters.Add("hash", result.Hash);
                    parameters.Add("access_token", _accessToken);

                    var url = PrepareRequest("photos.saveWallPhoto", parameters);
						// Escapes the whole assembled URL at once. Uri.EscapeUriString escapes
						// characters such as spaces and quotes but leaves & and = alone, so the
						// query structure survives.
						url = Uri.EscapeUriString(url);
                    
                    var request = new HttpRequest();
                    request.Url = url;

                    Log.Info("photos.saveWallPhoto");

                    StartWebRequest(request,
                        httpResponseUpload => { OnUploadFinished(httpResponseUpload, callback); });
                }
                    // Returns here because OnUploadFinished will invoke the callback, so the
                    // shared invoke below must not run as well.
                    return;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.error;
                } break;
            }

            callback.Invoke(response);
        }

        /// <summary>
        /// A successful body containing "error" anywhere, in any letter case, gives Code 0 with the
        /// body as Text. Otherwise Text holds the first saved photo's Id, which PostWall attaches
        /// to the post.
        /// </summary>
        private void OnUploadFinished(HttpResponse httpResponse, Action<Response> callback)
        {
            Log.Info("response: " + httpResponse.www.text);

            var response = new Response();

            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                {
                    if (!httpResponse.www.text.ToLower().Contains("error"))
                    {
                        response.Code = Response.RESULT_STATUS_OK;

                        var result = new VkPhotoRoot();
                        result.ReadFromJson(new JSON(httpResponse.www.text));
                        Log.Info(httpResponse.www.text);
                        response.Text = result.Response[0].Id;
                    }
                    else
                    {
                        response.Code = 0;
                        response.Text = httpResponse.www.text;
                    }
                } break;

                case HttpResponseType.Timeout:
                {
                    response.Code = Response.RESULT_STATUS_TIMEOUT;
                    response.Text = "Timeout";
                } break;

                case HttpResponseType.Error:
                {
                    response.Code = Response.RESULT_STATUS_FAILURE;
                    response.Text = httpResponse.www.error;
                } break;
            }

            callback.Invoke(response);
        }

        /// <summary>
        /// Builds base, method name, "?" and then key=value&amp; for each entry, and trims the
        /// trailing &amp;. For example, users.get with v 5.37 gives ".../users.get?v=5.37". With
        /// null or empty args the result ends in "?", because Trim removes only &amp;. Values are
        /// not escaped, so callers must escape them.
        /// </summary>
        private string PrepareRequest(string methodName, Dictionary<string, string> args = null, bool isAddVkApi = true)
        {
            var requestUrl = new System.Text.StringBuilder();

            if (isAddVkApi)
            {
                // The setting VK_API_URL, when set, points the VK API calls at another server (the stand-in on
                // this machine in tests).
                requestUrl.Append(Environment.GetEnvironmentVariable("VK_API_URL") ?? VKAPI);
            }
            
            requestUrl.AppendFormat("{0}?", methodName);

            if (args != null)
            {
                foreach (var entry in args)
                {
                    requestUrl.AppendFormat("{0}={1}&", entry.Key, entry.Value);
                }
            }

            return requestUrl.ToString().Trim('&');
        }

        /// <summary>
        /// Writes the auth data as JSON, encrypted with the base class's Encrypt, under VK_KEY. It
        /// also writes an empty string under the fb key.
        /// </summary>
        private void SaveLoginData(AuthData data)
        {
            var serializedData = data.GetJson().serialized;
            PlayerPrefs.SetString(VK_KEY, Encrypt(serializedData));
            PlayerPrefs.SetString("fb", string.Empty);
        }

        /// <summary>
        /// Removes only the VK entry. The fb key written by SaveLoginData is left as it is.
        /// </summary>
        public override void ClearLoginData()
        {
            if (PlayerPrefs.HasKey(VK_KEY))
            {
                PlayerPrefs.DeleteKey(VK_KEY);
            }
        }

        /// <summary>
        /// Returns null when the key is missing or decrypts to an empty string. Login treats null
        /// as having no saved session.
        /// </summary>
        private AuthData LoadAuthData()
        {
            if (!PlayerPrefs.HasKey(VK_KEY))
            {
                return null;
            }

            var loadedString = Decrypt(PlayerPrefs.GetString(VK_KEY));

            if (string.IsNullOrEmpty(loadedString))
            {
                return null;
            }

            var json = new JSON(loadedString);
            var authData = new AuthData();
            authData.ReadFromJson(json);

            return authData;
        }

        /// <summary>
        /// After two seconds, if SDK login is still pending, it reports null to the login callback,
        /// which GetTokenCallback turns into Cancel. It then clears that callback so that a later
        /// LoggedIn event cannot complete the same login a second time.
        /// </summary>
        private IEnumerator WaitCallback()
        {
            _isWaitTimeOutStarted = true;
            yield return new WaitForSeconds(2.0f);

            if (!_isLoginWithSdkStarted)
            {
                yield break;
            }

            if (_sdkLoginCallback != null)
            {
                _sdkLoginCallback.Invoke(null);
                _sdkLoginCallback = null;
            }

            _isWaitTimeOutStarted = false;
        }

        /// <summary>
        /// The callback is stored before VkApi Login is called, so any event raised afterwards
        /// finds it.
        /// </summary>
        private void LoginWithSdk(Action<string> callback)
        {
            _isLoginWithSdkStarted = true;
            _sdkLoginCallback = callback;
            VkApi.VkApiInstance.Login();
        }

        private void LogoutWithSdk(Action callback)
        {
            _sdkLogoutCallback = callback;
            VkApi.VkApiInstance.Logout();
        }

        /// <summary>
        /// The stored callback is not cleared after it runs. It stays until the next LogoutWithSdk
        /// replaces it.
        /// </summary>
        private void VkApiInstance_LoggedOut()
        {
            if (_sdkLogoutCallback != null)
            {
                _sdkLogoutCallback.Invoke();
            }

            _isLoginWithSdkStarted = false;
            _isWaitTimeOutStarted = false;
        }

        /// <summary>
        /// Wraps the SDK token as "access_token=&lt;token&gt;", so GetTokenCallback parses it the
        /// same way as a redirect string.
        /// </summary>
        private void VkApiInstance_LoggedIn()
        {
            if (_sdkLoginCallback != null)
            {
                _sdkLoginCallback.Invoke("access_token=" + VkApi.currentToken.access_token);
            }

            _isLoginWithSdkStarted = false;
            _isWaitTimeOutStarted = false;
        }

        /// <summary>
        /// Sends null to the pending callback, so the login ends as Cancel. The flags are reset, so
        /// no timeout will fire afterwards.
        /// </summary>
        private void VkApiInstance_AccessDenied(object sender, ErrorInfo e)
        {
            if (_sdkLoginCallback != null)
            {
                _sdkLoginCallback.Invoke(null);
            }

            _isLoginWithSdkStarted = false;
            _isWaitTimeOutStarted = false;
            Log.Info(_isLoginWithSdkStarted.ToString());
        }

        /// <summary>
        /// Only a call with paused set to false, while an SDK login is pending and no wait is
        /// running, starts the two-second WaitCallback.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                return;
            }

            if (!_isLoginWithSdkStarted)
            {
                return;
            }

            if (_isWaitTimeOutStarted)
            {
                return;
            }

            Log.Info("Wait timeout started");
            WaitCallback().Execute(ExecutingSpace.Global);
        }
    }
}
