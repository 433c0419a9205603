/*
 * Facebook adapter that combines the Facebook Unity SDK with direct Graph API calls. Login first
 * initializes the SDK if needed, then tries a token saved in PlayerPrefs by checking it against
 * /me. If that check fails with an HTTP error, it falls back to the SDK login dialog; after that
 * login, the new token is used to fetch the profile, and the token and user id are saved. Profile
 * reads, friends reads and token checks are GET requests built by PrepareRequset and run through
 * the base StartWebRequest. Wall posts and app requests go through the SDK. App requests are sent
 * in batches, with the position kept in fields between SDK callbacks, and each new call resets
 * that position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonObject;
using UnityEngine;
using Appmetrica;
using IntegrationData.HttpUtils;

namespace Social.Integration
{
	/// <summary>
	/// Facebook mobile adapter.
	/// </summary>
	public class FacebookMobileAdapter:BaseSocialAdapter
	{
		/// <summary>
		/// Default Graph API base. PrepareRequset appends the path directly to it, so every path
		/// starts with a slash.
		/// </summary>
		const string FBAPI = "https://graph.facebook.com/v2.6";
		/// <summary>
		/// Fields requested for profile and friends calls; pictures are requested at 100 by 100.
		/// </summary>
		const string PROFILE_FORMAT = "name,picture.width(100).height(100),first_name,last_name,gender,location,birthday,age_range";
		const string INVITABLE_FRIENDS = "me/invitable_friends?fields=name,picture.width(100).height(100),first_name,last_name";
		/// <summary>
		/// PlayerPrefs key that holds the saved token and user id as JSON.
		/// </summary>
		private const string FB_KEY="FB";
		/// <summary>
		/// Maximum number of recipients per SDK app request. Longer id lists are sent in
		/// consecutive runs of this size.
		/// </summary>
		private const int APP_REQUESTS_COUNT=40;
		#region Constant
		/// <summary>
		/// The permissions.
		/// </summary>
		List<string> permissions;
		#endregion
		/// <summary>
		/// Index of the next recipient to send. It is advanced before each batch's SDK call.
		/// </summary>
		private int _appRequestIndex;
		/// <summary>
		/// Kept together with the callback below so that the result handler can start the next
		/// batch.
		/// </summary>
		private InviteData _appRequestData;
		private Action<BaseResponse> _appRequestCallback;

		public FacebookMobileAdapter():base()
		{
		}

		#region Base Realization
		/// <summary>
		/// Init the adapter with the specified app data and timeout.
		/// </summary>
		/// <param name="data">App data.</param>
		/// <param name="timeout">Timeout.</param>
		public override void Init(SocialNetworkAppData data,float timeout)
		{
			base.Init(data,timeout);
			string[] permissionsArray = _scope.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
			// The SDK login always asks for these two read permissions, whatever scope was
			// configured.
			permissions = new List<string>(2) { "public_profile", "user_friends" };
		}
		/// <summary>
		/// Gets the auth data.
		/// </summary>
		/// <returns>The auth data.</returns>
		public override LoginResponse GetAuthData()
		{
			var resp =  base.GetAuthData();
			// The base snapshot, tagged with the Facebook network type.
			resp.Type = SocialNetworkType.Facebook;
			return resp;
		}
		/// <summary>
		/// Login the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public override void Login(Action<LoginResponse> callback)
		{
			// The SDK must be initialized before login. If the init callback runs but the SDK
			// still reports that it is not initialized, the caller gets UNKNOWN_ERROR with an
			// explanatory text.
			if (!Facebook.Unity.FB.IsInitialized)
				Facebook.Unity.FB.Init(() =>
				{
					if (Facebook.Unity.FB.IsInitialized)
						LoginOrCheckTonken(callback);
					else
					{
						var result = new LoginResponse();
						result.Code = BaseResponse.UNKNOWN_ERROR;
						result.Text = "failed to init facebook sdk plugin";
                        callback(result);
					}
				});
			else
				LoginOrCheckTonken(callback);
		}

		void LoginOrCheckTonken(Action<LoginResponse> callback)
		{
			// With a saved token, that token is checked first. Without one, the SDK login dialog
			// opens at once.
			var restoreData = LoadLoginData();
			if (restoreData == null)
			{
				FacebookLogin(callback);
			}
			else
			{
				// Success restores the session without the dialog and marks the adapter logged in.
				// Timeout reports CODE_TIMEOUT and keeps the saved data. An HTTP error falls back
				// to the SDK login. A user id mismatch arrives as code 0, matches no branch, and
				// is passed on as UNKNOWN_ERROR.
				CheckToken(restoreData.access_token, restoreData.user_id, result =>
				{
					var responce = new LoginResponse();
					// Set on every reply from this path except the HTTP error fallback, whose
					// reply comes from the fresh login instead.
					responce.IsTryRefreshSession = true;
					if (result.Code == BaseResponse.CODE_SUCCESS)
					{
						responce.Code = BaseResponse.CODE_SUCCESS;
						this._accessToken = restoreData.access_token;
						this._userID = restoreData.user_id;
						IsLogined = true;
						responce.AccessToken = restoreData.access_token;
						responce.UserId = restoreData.user_id;
						responce.Type = SocialNetworkType.Facebook;
						responce.Text = "Restore session";
					}
					else if (result.Code == BaseResponse.CODE_TIMEOUT)
					{
						responce.Code = result.Code;
						responce.Text = "Timeout";
					}else if(result.Code == BaseResponse.CODE_HTTP_ERROR)
					{
						FacebookLogin(callback);
						return;
					}
					
					callback(responce);
				});
			}
		}
		/// <summary>
		/// Logout the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public override void Logout(Action<BaseResponse> callback)
		{
			// Local state and the saved token are cleared right away, before the SDK logout.
			this._accessToken = string.Empty;
			this._userID = string.Empty;
			IsLogined = false;
			this.ClearLoginData();

            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.LogOut();
            }
            else
            {
                // If the SDK was never initialized, it is initialized only so that it can log out.
                Facebook.Unity.FB.Init(() =>
                {
                    if (Facebook.Unity.FB.IsInitialized)
                        Facebook.Unity.FB.LogOut();
                });
            }
            // The callback always reports success after a one-second wait, whatever the SDK logout
            // did.
            CoroutineExtensions.Execute(WaitAfterLogout(callback));
		}

		/// <summary>
		/// Checks a token by fetching /me with it. OnCheckTokenFinished then compares the returned
		/// id with userId.
		/// </summary>
		public override void CheckToken(string accessToken, string userId, Action<BaseResponse> callback)
		{
			var parameters = new Dictionary<string, string>(2);
			parameters.Add("fields", PROFILE_FORMAT);
			parameters.Add("access_token", accessToken);
			var requsetUrl = PrepareRequset("/me", parameters);
			var request = new HttpRequest();
			request.Url = requsetUrl;
			StartWebRequest(request, response =>
				{
					OnCheckTokenFinished(response,userId,callback);
				});
		}

		public override void PostWall(PostWallData post, Action<BaseResponse> postwallCallback)
		{
			string message = string.Empty;
			string picture = string.Empty;
			string link = string.Empty;
			string caption = string.Empty;
			post.GetData(SocialNetworkType.Facebook, out message, out link, out picture, out caption);

			Log.Info(caption, LogContext.Default);

			// Throws if a non-empty link or picture is not an absolute URI, before any request is
			// made.
			Uri uri = string.IsNullOrEmpty(link) ? null : new Uri(link);
			Uri pictureUri = string.IsNullOrEmpty(picture) ? null : new Uri(picture);
			// Opens the SDK share dialog instead of posting through HTTP. An SDK error gives
			// CODE_HTTP_ERROR. A result whose JSON has cancelled set to true gives UNKNOWN_ERROR
			// with no text. Anything else gives CODE_SUCCESS with the raw result as text.
			Facebook.Unity.FB.FeedShare(string.Empty, uri, caption, message, string.Empty, pictureUri, string.Empty, fbResult =>
				{
					var result = new BaseResponse();
					if (!string.IsNullOrEmpty(fbResult.Error))
					{
						result.Code = BaseResponse.CODE_HTTP_ERROR;
						result.Text = fbResult.Error;
					}
					else
					{
						JSON json=new JSON(fbResult.RawResult);
						if(json.ToBoolean("cancelled"))
						{
							result.Code =BaseResponse.UNKNOWN_ERROR;
						}
						else
						{
							result.Code = BaseResponse.CODE_SUCCESS;
							result.Text = fbResult.RawResult;
						}
					}
					postwallCallback(result);
				});
		}

		private void PostWallProxy(PostWallData post, Action<BaseResponse> callback)
		{
			string message = string.Empty;
			string picture = string.Empty;
			string link = string.Empty;
			string caption = string.Empty;
			post.GetData(SocialNetworkType.Facebook, out message, out link, out picture, out caption);
			var form = new WWWForm();
			var parameters = new Dictionary<string, string>();
			parameters.Add("access_token", this._accessToken);
			form.AddField("message", message);
			if (!string.IsNullOrEmpty(picture))
			{
				form.AddField("picture", picture);
			}
			if(!string.IsNullOrEmpty(link))
			{
				form.AddField("link", link);
			}
			var request = new HttpRequest();
			request.Form = form;
			request.Url = PrepareRequset("/me/feed", parameters);
			this.StartWebRequest(request, response =>
				{
					OnWallPostFinished(response, callback);
				});
		}

		/// <summary>
		/// InApp false lists invitable friends and InApp true lists friends. Both ask for up to 100
		/// entries with the profile fields, and only that single page is fetched here.
		/// </summary>
		public override void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
		{
			var parameters = new Dictionary<string, string>(2);
			parameters.Add("access_token", _accessToken);
			parameters.Add("fields", PROFILE_FORMAT);
			parameters.Add("limit","100");
			string requsetString=string.Empty;
			if (!options.InApp)
				{
				requsetString = PrepareRequset("/me/invitable_friends", parameters);
				} 
			else 
				{
					requsetString = PrepareRequset("/me/friends", parameters);
				}
			PreformGetFriends(requsetString, callback,options.InApp);
		}

		public override void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
		{
			var parameters = new Dictionary<string, string>(2);
			parameters.Add("fields", PROFILE_FORMAT);
			parameters.Add("access_token", _accessToken);
			var requsetUrl = PrepareRequset("/me", parameters);
			var request = new HttpRequest();
			request.Url = requsetUrl;
			// Logs only the base URL and path, without the query parameters.
			Log.Info(PrepareRequset("/me"), LogContext.Default);
			this.StartWebRequest(request, httpResponse =>
				{
					OnGetProfileFinished(httpResponse, callback);
				});
		}

		/// <summary>
		/// A batch counts as sent only when the SDK result carries a request id. An SDK error gives
		/// CODE_HTTP_ERROR and a missing id stays UNKNOWN_ERROR. Either one stops the run and is
		/// reported at once.
		/// </summary>
		void OnAppRequestFinished(Facebook.Unity.IAppRequestResult fbResult,Action<BaseResponse> callback)
		{
			var result = new BaseResponse();
			result.Code = BaseResponse.UNKNOWN_ERROR;
			if (!string.IsNullOrEmpty(fbResult.Error))
			{
				result.Code = BaseResponse.CODE_HTTP_ERROR;
				result.Text = fbResult.Error;
			}else
			{
				var responce=new FacebookRequestResponse();
				responce.ReadFromJson(fbResult.RawResult);
				if (!string.IsNullOrEmpty(responce.request))
				{
					result.Code = BaseResponse.CODE_SUCCESS;
				}
				result.Text = fbResult.RawResult;
			}
			if (result.Code != BaseResponse.CODE_SUCCESS) 
			{
				callback(result);
			} 
			else 
			{
				// Example with 95 ids: batches of 40, 40 and 15 move the index to 40, 80 and then
				// 95, and the callback fires only after the third batch succeeds.
				if (this._appRequestIndex < this._appRequestData.UserIds.Length) 
				{
					CicleAppRequest (this._appRequestData, this._appRequestCallback, this._appRequestIndex);
				} 
				else 
				{
					callback (result);
				}
			}
		}

		#endregion
	
		void FacebookLogin(Action<LoginResponse> callback)
		{
			// Opens the SDK login dialog with the permission list built in Init, so Init must have
			// run first.
			Facebook.Unity.FB.LogInWithReadPermissions(permissions,fbResult=>
				{
					OnFacebookLoginFinished(fbResult,callback);
				});
		}

		/// <summary>
		/// Checks in order. A null result or an SDK error fails at once. A logged-in SDK with a
		/// token goes on to the profile fetch. A logged-in SDK without a token is sent to analytics
		/// and reported as UNKNOWN_ERROR. Otherwise the result is CODE_CANCEL with the text
		/// "Cancel".
		/// </summary>
		void OnFacebookLoginFinished(Facebook.Unity.ILoginResult fbResult,Action<LoginResponse> callback)
		{
			var result=new LoginResponse();
			if(fbResult==null)
			{
				result.Code=BaseResponse.UNKNOWN_ERROR;
				if(callback!=null)
					callback(result);
			}else
			if (!string.IsNullOrEmpty (fbResult.Error)) 
			{
				result.Code = BaseResponse.CODE_HTTP_ERROR;
				result.Text = fbResult.Error;
				if(callback!=null)
					callback(result);
			}
			else if (Facebook.Unity.FB.IsLoggedIn) 
			{
				if (fbResult.AccessToken == null) 
				{
					var error=string.Empty;
					var rawResult=string.Empty;
					if(fbResult.Error!=null)
					{
						error=fbResult.Error;
					}
					if(fbResult.RawResult!=null)
					{
						rawResult=fbResult.RawResult;
					}
					Appmetrica.AppmetricaLogsManager.SendError("Null access token in fb result","Error: "+error+" \n Raw result: "+rawResult,false);
					result.Code=BaseResponse.UNKNOWN_ERROR;
					if(callback!=null)
						callback(result);
					return;
				}
				this.GetTokenCallback (fbResult.AccessToken.TokenString, callback);
			}
			else 
			{
				result.Code =LoginResponse.CODE_CANCEL;
				result.Text = "Cancel";
				if (callback != null)
					callback (result);
			}
		}

		private void GetTokenCallback(string accessToken, Action<LoginResponse> callback)
		{
			if (string.IsNullOrEmpty(accessToken))
			{
				var result = new LoginResponse();
				result.Code = BaseResponse.UNKNOWN_ERROR;
				result.Text = "failed to get token form facebook sdk";
				callback(result);
			}
			else
			{
				// The token is stored before the profile fetch because GetUserProfile builds its
				// URL from _accessToken.
				this._accessToken = accessToken;
				GetUserProfile(new GetProfileOptions(), socialProfile => { OnTokenGetProfileFinished(socialProfile, callback); });
			}
		}

		private void OnTokenGetProfileFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
		{
			var result = new LoginResponse();
			// Login completes only once the profile arrives. Its Uid becomes the user id, and the
			// token and id are saved for the next session restore. On failure, the profile's code
			// is passed on; the token stored earlier stays and IsLogined is unchanged.
			if (profileResponse.Code == BaseResponse.CODE_SUCCESS)
			{
				this.IsLogined = true;
				var userData = new BaseAuthData();
				userData.access_token = this._accessToken;
				userData.user_id = profileResponse.Profile.Uid;
				this._userID = profileResponse.Profile.Uid;
				SaveLoginData(userData);

				result.Code = BaseResponse.CODE_SUCCESS;
				result.AccessToken = _accessToken;
				result.UserId = _userID;
				result.Type = SocialNetworkType.Facebook;
				result.Text = profileResponse.Text;
			}
			else
			{
				result.Code = profileResponse.Code;
			}
			callback(result);
		}
		/// <summary>
		/// Waits the after logout.
		/// </summary>
		/// <returns>The after logout.</returns>
		/// <param name="callback">Callback.</param>
		private IEnumerator WaitAfterLogout(Action<BaseResponse> callback)
		{
			yield return new WaitForSeconds(1);
			var result = new BaseResponse();
			result.Code = BaseResponse.CODE_SUCCESS;
			callback(result);
		}

		void OnCheckTokenFinished(HttpResponse response, string id, Action<BaseResponse> callback)
		{
			// A successful fetch counts only when the returned id equals the expected one;
			// otherwise Code stays 0 (UNKNOWN_ERROR) with no text. A match also caches the fetched
			// profile.
			var result = new BaseResponse();
			switch (response.Type)
			{
				case HttpResponseType.Success:
					var profile = new FacebookSocialProfile();
					var json = new JSON(response.www.text);
					profile.ReadFromJson(json);
					if (profile.id == id)
					{
						result.Code = BaseResponse.CODE_SUCCESS;
						this._userProfile = (SocialProfile)profile;
					}
					break;
				case HttpResponseType.Timeout:
					result.Text = "Timeout";
					result.Code = BaseResponse.CODE_TIMEOUT;
					break;
				case HttpResponseType.Error:
					result.Text = response.www.error;
					result.Code = BaseResponse.CODE_HTTP_ERROR;
					break;
			}
			callback(result);
		}

		void OnWallPostFinished(HttpResponse response, Action<BaseResponse> callback)
		{
			Log.Info(response.www.text, LogContext.Default);
			var result = new BaseResponse();
			result.Code = BaseResponse.UNKNOWN_ERROR;
			switch (response.Type)
			{
				case HttpResponseType.Success:
					if (response.www.text.Contains("id"))
						result.Code = BaseResponse.CODE_SUCCESS;
					break;
				case HttpResponseType.Error:
					result.Code = BaseResponse.CODE_HTTP_ERROR;
					break;
				case HttpResponseType.Timeout:
					result.Text = "Timeout";
					result.Code = BaseResponse.CODE_TIMEOUT;
					break;
			}
			callback(result);
		}

		void PreformGetFriends(string requsetString, Action<FriendsListResponse> callback,bool reqInstalled)
		{
			var request = new HttpRequest();
			request.Url = requsetString;
			StartWebRequest(request, response =>
			{
				OnGetFriendsFinished(response, callback,reqInstalled);
			});
		}

		void OnGetFriendsFinished(HttpResponse response, Action<FriendsListResponse> callback, bool reqInstalled)
		{
			var resultLsit = new FriendsListResponse();
			switch (response.Type)
			{
				// On success, the raw body is kept as Text and each parsed entry in data is cast
				// to SocialProfile.
				case HttpResponseType.Success:
					resultLsit.Code = BaseResponse.CODE_SUCCESS;
					resultLsit.Text = response.www.text;
					var friendsList = new FacebookProfileList();
					var json = new JSON(response.www.text);
					friendsList.ReadFromJson(json);
					var list = new List<SocialProfile>();
					foreach (var profile in friendsList.data)
					{
						list.Add((SocialProfile)profile);
					}
					resultLsit.FriendsList = list;
					break;
				case HttpResponseType.Timeout:
					resultLsit.Code = BaseResponse.CODE_TIMEOUT;
					resultLsit.Text = "Timeout";
					break;
				case HttpResponseType.Error:
					resultLsit.Code = BaseResponse.CODE_HTTP_ERROR;
					resultLsit.Text = response.www.error;
					break;
			}
			callback(resultLsit);
		}

		private void OnGetProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
		{
			ProfileResponse result = new ProfileResponse();
			switch (httpResponse.Type)
			{
				case HttpResponseType.Success:
					Log.Info(httpResponse.www.text, LogContext.Default);
					var data = new FacebookSocialProfile();
					var json = new JSON(httpResponse.www.text);
					data.ReadFromJson(json);
					result.Text = httpResponse.www.text;
					result.Code = BaseResponse.CODE_SUCCESS;
					result.Profile = (SocialProfile)data;
					// Success also replaces the cached profile that GetUserProfile() returns.
					_userProfile = result.Profile;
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
			callback(result);
		}

		public override void Invite(InviteData invite, Action<BaseResponse> callback)
		{
			// Invites reuse the batched app request path.
			AppRequset (invite,callback);
		}

		public override void AppRequset(InviteData requestData, Action<BaseResponse> callback)
		{
			// Resetting the stored index, data and callback here means a second call made before
			// the first finishes takes over the batch state.
			this._appRequestIndex = 0;
			this._appRequestData = requestData;
			this._appRequestCallback = callback;
			CicleAppRequest(requestData,callback,this._appRequestIndex);
		}

		void CicleAppRequest(InviteData requestData, Action<BaseResponse> callback,int firstIndex)
		{
			// The batch size is the smaller of 40 and the number of ids left. With 95 ids and
			// firstIndex 80, it is 15.
			var size = ((requestData.UserIds.Length-firstIndex) > APP_REQUESTS_COUNT) ? APP_REQUESTS_COUNT : (requestData.UserIds.Length-firstIndex);
			var userIds = new string[size];
			for (int i = 0; i < size; i++) 
			{
				userIds [i] = requestData.UserIds [firstIndex + i];
			}
			// The index is advanced before the SDK call, so the result handler sees it already
			// past this batch.
			this._appRequestIndex += size;
			var message = string.Empty;
			var requestLink = string.Empty;
			// Uses the Facebook message override from InviteData, or the default message when
			// there is none.
			requestData.GetData (SocialNetworkType.Facebook, out message, out requestLink);
			Facebook.Unity.FB.AppRequest(message,userIds,null,null,null,string.Empty,string.Empty, fbResult=>{
				OnAppRequestFinished(fbResult,callback);
			});
		}

		/// <summary>
		/// Builds base + path + "?" + key=value pairs joined by "&amp;", with values appended as
		/// given. Example: "/me" with fields=id and access_token=T gives
		/// ".../me?fields=id&amp;access_token=T". With no args, the result ends in "?".
		/// </summary>
		private string PrepareRequset(string query, Dictionary<string, string> args = null)
		{
			var builder = new StringBuilder();
			// The environment variable FACEBOOK_GRAPH_URL, when set, points the Graph API calls at another server (the
			// stand-in on this machine in tests).
			builder.Append(Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL") ?? FBAPI);
			builder.AppendFormat("{0}?", query);
			if (args != null)
			{
				foreach (var pair in args)
				{
					builder.AppendFormat("{0}={1}&", pair.Key, pair.Value);
				}
			}
			return builder.ToString().Trim('&');
		}

		private void SaveLoginData(BaseAuthData data)
		{
			// The JSON goes through Encrypt before storage and LoadLoginData runs it through
			// Decrypt, so the two must stay inverses.
			var serializedData=Encrypt(data.GetJson().serialized);
			// Saving a Facebook login also sets the "VK" key to an empty string.
			PlayerPrefs.SetString("VK",string.Empty);
			PlayerPrefs.SetString(FB_KEY,serializedData);
		}

		private BaseAuthData LoadLoginData()
		{
			// Returns null when the key is missing or the stored text is empty.
			if (PlayerPrefs.HasKey(FB_KEY))
			{
				var serializedDataEncrypted=PlayerPrefs.GetString(FB_KEY);
				var serializedData=Decrypt(serializedDataEncrypted);
				if(!string.IsNullOrEmpty(serializedData))
				{
					var json=new JSON(serializedData);
					var restoreData=new BaseAuthData();
					restoreData.ReadFromJson(json);
					return restoreData;
				}
				return null;

			}
			return null;
		}

		public override void ClearLoginData()
		{
			// Only the saved key is removed; the in-memory token, id and login flag are left
			// unchanged.
			PlayerPrefs.DeleteKey(FB_KEY);
		}
	}
}
