/*
 * Connects the shared social-network adapter contract to Facebook: login, logout, token checks,
 * profile and friend lists, feed sharing and batched app requests. Login first waits for the SDK
 * initializer, then tries a session saved in PlayerPrefs by checking its token against the Graph
 * API /me endpoint, and falls back to the SDK login dialog when that check returns an error. A
 * fresh SDK login stores the token, fetches the profile to learn the user id, then saves both.
 * Graph API calls are built as GET URLs by PrepareRequset and sent through the base class's
 * StartWebRequest, and each HTTP outcome is mapped to a ResponseCode before the caller's callback
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook;
using Facebook.Unity;
using JsonObject;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace SocialNetworks.Adapters
{
    public class FbAdapter : SocialNetworkAdapter
    {
        /// <summary>
        /// Default base for every Graph API URL; PrepareRequset appends the query path directly, so
        /// each path passed in starts with a slash.
        /// </summary>
        private const string FBAPI = "https://graph.facebook.com/v2.6";
        /// <summary>
        /// Sent as the fields parameter of /me and friend-list requests, asking for a 100 by 100
        /// picture along with name and demographic fields.
        /// </summary>
        private const string PROFILE_FORMAT = "name,picture.width(100).height(100),first_name,last_name,gender,location,birthday,age_range";
        /// <summary>
        /// PlayerPrefs key holding the encrypted saved session; LoadLoginData reads it and
        /// ClearLoginData deletes it.
        /// </summary>
        private const string FB_KEY = "FB";
        /// <summary>
        /// Largest number of user ids sent in one FB.AppRequest call; longer id lists are split
        /// into batches of this size.
        /// </summary>
        private const int APP_REQUESTS_COUNT = 40;

        /// <summary>
        /// State of the batch loop started by AppRequest: the caller's callback, the request data,
        /// and the index of the first id not yet sent. A second AppRequest before the first loop
        /// ends replaces all three.
        /// </summary>
        private Action<Response> _appRequestCallback;
        private InviteData _appRequestData;
        private int _appRequestIndex;
        /// <summary>
        /// Read permissions asked for at login; Initialize fills this list, so Initialize must run
        /// before Login reaches FacebookLogin.
        /// </summary>
        private List<string> _permissions;

        #region Public

        public FbAdapter()
        {
        }

        public override SocialNetworkId SocialNetworkId
        {
            get { return SocialNetworkId.Fb; }
        }

        public override void Initialize(Configs.SocialNetworks.SocialNetworkConfig data, float timeout)
        {
            base.Initialize(data, timeout);
            _permissions = new List<string> { "public_profile", "user_friends" };
        }

        public override LoginResponse GetAuthData()
        {
            var response = base.GetAuthData();
            response.SocialNetworkId = SocialNetworkId.Fb;
            return response;
        }

        public override void Login(Action<LoginResponse> callback)
        {
            // When the SDK is not ready yet, login is deferred to the initializer's event; the
            // handler checks FB.IsInitialized again and answers Fail with a message if the SDK
            // still did not come up.
            if (!FbInitializer.IsInitialized())
            {
                FbInitializer.OnInitialized += () =>
                {
                    if (FB.IsInitialized)
                    {
                        LoginOrCheckTonken(callback);
                    }
                    else
                    {
                        var response = new LoginResponse
                        {
                            Code = (int)ResponseCode.Fail,
                            Text = "failed to init facebook sdk plugin"
                        };
                        callback(response);
                    }
                };
            }
            else
            {
                LoginOrCheckTonken(callback);
            }
        }

        /// <summary>
        /// Restores a saved session when its token still resolves to the same user; with no saved
        /// session it opens the SDK login at once.
        /// </summary>
        private void LoginOrCheckTonken(Action<LoginResponse> callback)
        {
            var cache = LoadLoginData();
            if (cache == null)
            {
                FacebookLogin(callback);
            }
            else
            {
                CheckToken(cache.AccessToken, cache.UserId, result =>
                {
                    var response = new LoginResponse();
                    // Success adopts the cached token and id without a new login; Timeout is
                    // reported without opening the login dialog; Error starts a full SDK login
                    // that answers the callback itself, hence the return. Any other code reaches
                    // the callback with a LoginResponse none of whose fields were set here.
                    switch (result.Code)
                    {
                        case (int)ResponseCode.Success:
                            response.Code = (int)ResponseCode.Success;
                            _accessToken = cache.AccessToken;
                            _userId = cache.UserId;
                            IsLogined = true;
                            response.AccessToken = cache.AccessToken;
                            response.UserId = cache.UserId;
                            response.SocialNetworkId = SocialNetworkId.Fb;
                            response.Text = "Restore session";
                            break;
                        case (int)ResponseCode.Timeout:
                            response.Code = (int)ResponseCode.Timeout;
                            response.Text = "Timeout";
                            break;
                        case (int)ResponseCode.Error:
                            FacebookLogin(callback);
                            return;
                    }
                    callback(response);
                });
            }
        }

        public override void Logout(Action<Response> callback)
        {
            // Local state and the saved session are dropped before the SDK logout, so the next
            // Login finds no cache and goes straight to the SDK dialog.
            _accessToken = string.Empty;
            _userId = string.Empty;
            IsLogined = false;
            ClearLoginData();
            if (FB.IsInitialized)
            {
                FB.LogOut();
            }
            else
            {
                // If the SDK is not initialized, it is initialized first and logged out only when
                // that initialization succeeds.
                FB.Init(() =>
                {
                    if (FB.IsInitialized)
                    {
                        FB.LogOut();
                    }
                });
            }
            // The callback gets Success after a one-second wait, whether or not the SDK logout
            // above has finished.
            WaitAfterLogout(callback).Execute(ExecutingSpace.Global);
        }

        /// <summary>
        /// Validates a token by fetching /me with it; OnCheckTokenFinished counts it valid only
        /// when the returned profile id equals userId.
        /// </summary>
        public override void CheckToken(string accessToken, string userId, Action<Response> callback)
        {
            var param = new Dictionary<string, string>
            {
                { "fields", PROFILE_FORMAT },
                { "access_token", accessToken },
            };
            var url = PrepareRequset("/me", param);
            var request = new HttpRequest
            {
                Url = url,
            };
            StartWebRequest(request, response =>
            {
                OnCheckTokenFinished(response, userId, callback);
            });
        }

        public override void PostWall(PostWallData post, Action<Response> postwallCallback)
        {
            string message;
            string imgUrl;
            string linkUrl;
            string text;
            // GetData fills its outputs in the order message, link, image, text, which differs
            // from the declaration order of the locals above.
            post.GetData(SocialNetworkId.Fb, out message, out linkUrl, out imgUrl, out text);
            Log.Info(text);
            // A non-empty linkUrl or imgUrl must be an absolute URI, because the Uri constructor
            // throws on malformed input before anything is shared.
            var uri = string.IsNullOrEmpty(linkUrl) ? null : new Uri(linkUrl);
            var imgUri = string.IsNullOrEmpty(imgUrl) ? null : new Uri(imgUrl);
            // The text goes in as the link name and the message as the link caption; the remaining
            // string arguments are empty.
            FB.FeedShare(string.Empty, uri, text, message, string.Empty, imgUri, string.Empty,
                         fbResult =>
                         {
                             var response = new Response();
                             // An SDK error maps to Error; otherwise the raw JSON is parsed, a
                             // true "cancelled" flag maps to Fail, and anything else maps to
                             // Success with the raw result as text.
                             if (!string.IsNullOrEmpty(fbResult.Error))
                             {
                                 response.Code = (int)ResponseCode.Error;
                                 response.Text = fbResult.Error;
                             }
                             else
                             {
                                 var result = new JSON(fbResult.RawResult);
                                 if (result.ToBoolean("cancelled"))
                                 {
                                     response.Code = (int)ResponseCode.Fail;
                                 }
                                 else
                                 {
                                     response.Code = (int)ResponseCode.Success;
                                     response.Text = fbResult.RawResult;
                                 }
                             }

                             postwallCallback(response);
                         });
        }

        public override void GetFriends(Action<FriendsResponse> callback)
        {
            var param = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"fields", PROFILE_FORMAT},
                {"limit", "100"}
            };
            // reqInstalled false keeps every returned entry. Only the single page of up to 100
            // that this URL returns is read; no further pages are requested.
            var requsetString = PrepareRequset("/me/invitable_friends", param);
            PreformGetFriends(requsetString, callback, false);
        }

        public override void GetAppFriends(Action<FriendsResponse> callback)
        {
            var param = new Dictionary<string, string>
            {
                {"access_token", _accessToken},
                {"fields", PROFILE_FORMAT},
                {"limit", "100"}
            };
            // Same request shape as GetFriends, but the results are filtered afterwards to
            // profiles whose Installed flag is set.
            var requsetString = PrepareRequset("/me/friends", param);
            PreformGetFriends(requsetString, callback, true);
        }

        public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
            var param = new Dictionary<string, string>
            {
                { "fields", PROFILE_FORMAT },
                { "access_token", _accessToken },
            };
            // The URL carries the stored _accessToken, which is why GetTokenCallback sets that
            // field before calling here.
            var url = PrepareRequset("/me", param);
            var request = new HttpRequest
            {
                Url = url,
            };
            // Logs the default base and path rather than the built URL, which carries the access
            // token.
            Log.Info(FBAPI + "/me");
            StartWebRequest(request, httpResponse => { OnGetProfileFinished(httpResponse, callback); });
        }
        #endregion

        #region Private

        /// <summary>
        /// Ends one batch: an SDK error gives Error and a reply without a request id gives Fail,
        /// and either stops the loop and reports at once. After a success the next batch is sent
        /// while ids remain, so only the last batch's success reaches the caller. Example with 95
        /// ids: batches of 40, 40 and 15 move _appRequestIndex to 40, 80 and 95, and the third
        /// success finds 95 not below 95 and calls back.
        /// </summary>
        private void OnAppRequestFinished(IAppRequestResult fbResult, Action<Response> callback)
        {
            var response = new Response
            {
                Code = (int)ResponseCode.Fail
            };
            if (!string.IsNullOrEmpty(fbResult.Error))
            {
                response.Code = (int)ResponseCode.Error;
                response.Text = fbResult.Error;
            }
            else
            {
                var requsetResponse = new FacebookRequestResponse();
                requsetResponse.ReadFromJson(fbResult.RawResult);
                if (!string.IsNullOrEmpty(requsetResponse.Request))
                {
                    response.Code = (int)ResponseCode.Success;
                }
                response.Text = fbResult.RawResult;
            }
            if (response.Code != (int)ResponseCode.Success)
            {
                callback(response);
            }
            else if (_appRequestIndex < _appRequestData.UserIds.Length)
            {
                // _appRequestCallback is the same callback AppRequest stored, so the loop keeps
                // reporting to the original caller.
                CicleAppRequest(_appRequestData, _appRequestCallback, _appRequestIndex);
            }
            else
            {
                callback(response);
            }
        }

        private void FacebookLogin(Action<LoginResponse> callback)
        {
            FB.LogInWithReadPermissions(
                _permissions,
                fbResult => { OnFacebookLoginFinished(fbResult, callback); });
        }

        private void OnFacebookLoginFinished(ILoginResult fbResult, Action<LoginResponse> callback)
        {
            var response = new LoginResponse();

            // Checked in order: no result gives Fail, an SDK error gives Error, logged in without
            // a token gives Fail, and not logged in at all is reported as Canceled.
            if (fbResult == null)
            {
                response.Code = (int)ResponseCode.Fail;
                if (callback != null)
                {
                    callback(response);
                }
                return;
            }

            if (!string.IsNullOrEmpty(fbResult.Error))
            {
                response.Code = (int)ResponseCode.Error;
                response.Text = fbResult.Error;
                if (callback != null)
                {
                    callback(response);
                }
                return;
            }

            if (FB.IsLoggedIn)
            {
                if (fbResult.AccessToken == null)
                {
                    response.Code = (int)ResponseCode.Fail;
                    if (callback != null)
                    {
                        callback(response);
                    }
                    return;
                }

                var accessToken = fbResult.AccessToken.TokenString;
                // Unlike the branches above, this path and GetTokenCallback invoke the callback
                // without a null check, so a successful login needs a non-null callback.
                GetTokenCallback(accessToken, callback);
            }
            else
            {
                response.Code = (int)ResponseCode.Canceled;
                response.Text = "Cancel";
                if (callback != null)
                {
                    callback(response);
                }
            }
        }

        private void GetTokenCallback(string accessToken, Action<LoginResponse> callback)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                var response = new LoginResponse
                {
                    Code = (int)ResponseCode.Fail,
                    Text = "failed to get token form facebook sdk"
                };
                callback(response);
            }
            else
            {
                // Stored before GetUserProfile because that request reads _accessToken; the
                // profile id it returns becomes the user id.
                _accessToken = accessToken;
                GetUserProfile(new GetProfileOptions(),
                    socialProfile => { OnTokenGetProfileFinished(socialProfile, callback); });
            }
        }

        private void OnTokenGetProfileFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
        {
            var response = new LoginResponse();
            // On success the adapter is marked logged in and the token and id are saved for the
            // next Login; on failure only the code is passed on and nothing is saved.
            if (profileResponse.Code == (int)ResponseCode.Success)
            {
                IsLogined = true;
                var authData = new AuthData
                {
                    AccessToken = _accessToken,
                    UserId = profileResponse.Profile.Uid
                };
                _userId = profileResponse.Profile.Uid;
                SaveLoginData(authData);
                response.Code = (int)ResponseCode.Success;
                response.AccessToken = _accessToken;
                response.UserId = _userId;
                response.SocialNetworkId = SocialNetworkId.Fb;
                response.Text = profileResponse.Text;
            }
            else
            {
                response.Code = profileResponse.Code;
            }
            callback(response);
        }

        private IEnumerator WaitAfterLogout(Action<Response> callback)
        {
            yield return new WaitForSeconds(1);
            var result = new Response { Code = (int)ResponseCode.Success };
            callback(result);
        }

        private void OnCheckTokenFinished(HttpResponse response, string id, Action<Response> callback)
        {
            var result = new Response();
            switch (response.Type)
            {
                case HttpResponseType.Success:
                    var facebookSocialProfile = new FacebookSocialProfile();
                    var profile = new JSON(response.www.text);
                    facebookSocialProfile.ReadFromJson(profile);
                    // Code is set to Success only when the returned id matches the expected one;
                    // otherwise it keeps whatever value a new Response holds.
                    if (facebookSocialProfile.Id == id)
                    {
                        result.Code = (int)ResponseCode.Success;
                        _userProfile = facebookSocialProfile;
                    }
                    break;
                case HttpResponseType.Timeout:
                    result.Text = "Timeout";
                    result.Code = (int)ResponseCode.Timeout;
                    break;
                case HttpResponseType.Error:
                    result.Text = response.www.error;
                    result.Code = (int)ResponseCode.Error;
                    break;
            }
            callback(result);
        }

        private void PreformGetFriends(string requsetString, Action<FriendsResponse> callback, bool reqInstalled)
        {
            var request = new HttpRequest
            {
                Url = requsetString
            };
            StartWebRequest(request, response =>
            {
                OnGetFriendsFinished(response, callback, reqInstalled);
            });
        }

        private void OnGetFriendsFinished(HttpResponse response, Action<FriendsResponse> callback, bool reqInstalled)
        {
            var result = new FriendsResponse();
            switch (response.Type)
            {
                case HttpResponseType.Success:
                    result.Code = (int)ResponseCode.Success;
                    result.Text = response.www.text;
                    var profiles = new FacebookProfileList();
                    var profile = new JSON(response.www.text);
                    profiles.ReadFromJson(profile);
                    var list = new List<SocialProfile>();
                    // With reqInstalled only profiles marked Installed are kept; the raw body
                    // stays in Text either way.
                    foreach (var fbrProfile in profiles.Data)
                    {
                        if (reqInstalled)
                        {
                            if (fbrProfile.Installed)
                            {
                                list.Add(fbrProfile);
                            }
                        }
                        else
                        {
                            list.Add(fbrProfile);
                        }
                    }
                    result.Friends = list;
                    break;
                case HttpResponseType.Timeout:
                    result.Code = (int)ResponseCode.Timeout;
                    result.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    result.Code = (int)ResponseCode.Error;
                    result.Text = response.www.error;
                    break;
            }
            callback(result);
        }

        private void OnGetProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
        {
            var response = new ProfileResponse();
            switch (httpResponse.Type)
            {
                case HttpResponseType.Success:
                    Log.Info(httpResponse.www.text);
                    var facebookSocialProfile = new FacebookSocialProfile();
                    var json = new JSON(httpResponse.www.text);
                    facebookSocialProfile.ReadFromJson(json);
                    response.Text = httpResponse.www.text;
                    response.Code = (int)ResponseCode.Success;
                    response.Profile = facebookSocialProfile;
                    // The parsed profile is also cached in _userProfile, as a token check with a
                    // matching id does.
                    _userProfile = response.Profile;
                    break;
                case HttpResponseType.Timeout:
                    response.Code = (int)ResponseCode.Timeout;
                    response.Text = "Timeout";
                    break;
                case HttpResponseType.Error:
                    response.Code = (int)ResponseCode.Error;
                    response.Text = httpResponse.www.error;
                    break;
            }
            callback(response);
        }




        public override void Invite(InviteData invite, Action<Response> callback)
        {
            // Invites use the same batched app-request path as AppRequest.
            AppRequest(invite, callback);
        }

        public override void AppRequest(InviteData requestData, Action<Response> callback)
        {
            // Resets the batch state so the index starts at 0, then sends the first batch at once.
            _appRequestIndex = 0;
            _appRequestData = requestData;
            _appRequestCallback = callback;
            CicleAppRequest(requestData, callback, _appRequestIndex);
        }

        private void CicleAppRequest(InviteData requestData, Action<Response> callback, int firstIndex)
        {
            // Batch size is the smaller of APP_REQUESTS_COUNT and the ids left: with 95 ids and
            // firstIndex 80 it is 15. An empty id list gives a zero-length batch, and the loop
            // ends after that one request.
            var length = requestData.UserIds.Length - firstIndex > APP_REQUESTS_COUNT
            ? APP_REQUESTS_COUNT : requestData.UserIds.Length - firstIndex;
            var userToSend = new string[length];
            for (var i = 0; i < length; i++)
            {
                userToSend[i] = requestData.UserIds[firstIndex + i];
            }
            // Advanced before sending, so OnAppRequestFinished can compare it with the list length
            // to decide whether another batch follows.
            _appRequestIndex += length;
            string message;
            string title;
            requestData.GetData(SocialNetworkId.Fb, out message, out title);
            FB.AppRequest(
                message,
                userToSend,
                null,
                null,
                null,
                string.Empty,
                string.Empty,
                fbResult => { OnAppRequestFinished(fbResult, callback); });
        }

        /// <summary>
        /// Appends the base, the query and "?", then each pair as key=value&amp; in dictionary
        /// order, and trims the trailing ampersand: "/me" with fields=X and access_token=T gives
        /// the base plus "/me?fields=X&amp;access_token=T". Keys and values are inserted unescaped.
        /// With no args the result ends in "?".
        /// </summary>
        private string PrepareRequset(string query, Dictionary<string, string> args = null)
        {
            var result = new StringBuilder();
            // The setting FACEBOOK_GRAPH_URL, when set, points the Graph API calls at another server (the
            // stand-in on this machine in tests).
            result.Append(Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL") ?? FBAPI);
            result.AppendFormat("{0}?", query);
            if (args != null)
            {
                foreach (var arg in args)
                {
                    result.AppendFormat("{0}={1}&", arg.Key, arg.Value);
                }
            }
            return result.ToString().Trim('&');
        }

        /// <summary>
        /// The serialized AuthData passes through Encrypt before storage and LoadLoginData reverses
        /// it with Decrypt; the value under "VK" is set to an empty string at the same time.
        /// </summary>
        private void SaveLoginData(AuthData data)
        {
            var json = Encrypt(data.GetJson().serialized);
            PlayerPrefs.SetString("VK", string.Empty);
            PlayerPrefs.SetString(FB_KEY, json);
        }

        /// <summary>
        /// Returns null when nothing was saved or the decrypted text is empty, which makes
        /// LoginOrCheckTonken open the SDK login.
        /// </summary>
        private AuthData LoadLoginData()
        {
            if (!PlayerPrefs.HasKey(FB_KEY))
            {
                return null;
            }
            var json = Decrypt(PlayerPrefs.GetString(FB_KEY));
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var tokenJson = new JSON(json);
            var authData = new AuthData();
            authData.ReadFromJson(tokenJson);
            return authData;
        }

        public override void ClearLoginData()
        {
            // Removes only the FB_KEY entry; Logout calls this so the next Login cannot restore
            // the old session.
            PlayerPrefs.DeleteKey(FB_KEY);
        }

        #endregion
    }
}
