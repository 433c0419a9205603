/*
 * Connects the game's social layer to the VK API through the SDK's VkApi wrapper and plain HTTP
 * requests. Login first tries to restore a session kept encrypted in PlayerPrefs, checking the
 * stored token with a users.get call. If that fails it falls back to the SDK login, whose token is
 * read from an "access_token=..." string and then used to fetch and save the profile. Wall posts
 * (with an optional photo upload), friend lists, invites and group calls each build a method URL
 * with PrepareRequest and end by invoking the caller's callback from nested async completions. SDK
 * login and logout results are routed to a single pending callback each, held in fields, and the
 * invite loop also keeps its progress in fields between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using com.playGenesis.VkUnityPlugin;
using JsonObject;
using UnityEngine;
using Zenject;
using IntegrationData.HttpUtils;

namespace Social.Integration
{
	public class VKMobileAdapter : BaseSocialAdapter
	{
		/// <summary>
		/// PlayerPrefs key that holds the encrypted auth JSON written by SaveLoginData and read by
		/// LoadAuthData.
		/// </summary>
		public const string VK_KEY = "VK";

		/// <summary>
		/// Profile fields requested from users.get by GetUserProfile, CheckToken and the friends
		/// profile request, so all three parse the same shape through VKPesonResponce.
		/// </summary>
		const string PROFILE_FORMAT = "first_name,last_name,photo_medium,sex,bdate,city,country";
		const string USERS_GET = "users.get";
		/// <summary>
		/// Base prefix that PrepareRequest puts before the method name when isAddVkApi is true,
		/// unless VK_API_URL is set. It ends with a slash, so the method name follows directly.
		/// </summary>
		const string VKAPI = "https://api.vk.com/method/";
		const string LOGIN_URL = "https://oauth.vk.com/authorize?";


		//INVITE FRIENDS: VARIABLES
		System.Action<BaseResponse> CALLBACK_REQUEST;
		/// <summary>
		/// The invite being sent by the AppRequset loop. It is set once per loop and read again on
		/// every AppCicleRequset step.
		/// </summary>
		InviteData REQUEST_DATA;
		/// <summary>
		/// Position in REQUEST_DATA.UserIds of the friend currently being sent. It starts at -1, so
		/// the first increment lands on 0.
		/// </summary>
		int REQUEST_INDEX;
		/// <summary>
		/// Becomes true once any request in the current loop goes through. When the loop is cut
		/// short by a cancel or an error, it decides between reporting SUCCESS and
		/// ERROR_WHEN_REQUEST.
		/// </summary>
		bool IS_ONE_SUCCESS_REQUEST;
		/// <summary>
		/// The one pending SDK login callback. It receives "access_token=&lt;token&gt;" on
		/// LoggedIn, and null on AccessDenied or when WaitCallback times out. A second LoginWithSDK
		/// replaces it.
		/// </summary>
		System.Action<string> _sdkLoginCallback;
		System.Action _sdkLogoutCallback;
		/// <summary>
		/// True from LoginWithSDK until an SDK login, logout or access-denied event arrives.
		/// WaitCallback and OnApplicationPause use it to tell whether a login is still waiting.
		/// </summary>
		bool _isLoginWithSDKStarted;
		/// <summary>
		/// Guards against starting a second WaitCallback timer while one is already counting down.
		/// </summary>
		bool _isWaitTimeOutStarted;

		public VKMobileAdapter()
		{

		}
		/// <summary>
		/// Subscribes to the static VkApi events after injection. Because the events are static,
		/// they keep references to this adapter until Dispose removes the same handlers.
		/// </summary>
		[PostInject]
		public void Initialize()
		{
			VkApi.LoggedIn += VkApiInstance_LoggedIn;
			VkApi.LoggedOut += VkApiInstance_LoggedOut;
			VkApi.AccessDenied += VkApiInstance_AccessDenied;

		}
		public override void Dispose ()
		{
			Log.Info ("Dispose vk adapter", LogContext.Social);
			VkApi.LoggedIn -= VkApiInstance_LoggedIn;
			VkApi.LoggedOut -= VkApiInstance_LoggedOut;
			VkApi.AccessDenied -= VkApiInstance_AccessDenied;
		}
		/// <summary>
		/// Returns the base class auth data stamped with the VK network type.
		/// </summary>
		public override LoginResponse GetAuthData ()
		{
			LoginResponse result = base.GetAuthData ();
			result.Type = SocialNetworkType.VK;
			return result;
		}	
		/// <summary>
		/// With no saved auth data this goes straight to the SDK login. Otherwise it validates the
		/// saved token first and restores the session without showing any login UI.
		/// </summary>
		public override void Login (Action<LoginResponse> callback)
		{
			BaseAuthData authData = LoadAuthData ();
			if (authData == null) 
			{
				DefaultLogin (callback);
			}
			else
			{
				// The saved user id goes along so that OnCheckTokenFinished accepts the token only
				// if users.get returns that same user.
				CheckToken (authData.access_token, authData.user_id, (BaseResponse checkTokenResult) => 
					{
						LoginResponse response = new LoginResponse ();
						response.IsTryRefreshSession = true;
						switch (checkTokenResult.Code) 
						{
						// Restores the token and user id into the adapter's fields. Later calls
						// such as GetFriends and PostWall read them from there.
						case CommonResponse.SUCCESS_FIELD_VALUE:
							{
								response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
								IsLogined = true;
								_accessToken = authData.access_token;
								_userID = authData.user_id;
								response.UserId = _userID;
								response.AccessToken = _accessToken;
								response.Type = SocialNetworkType.VK;
								response.Text = "Restored session";
								break;
							}
						case CommonResponse.TIMEOUT_ERROR:
							{
								response.Code = CommonResponse.TIMEOUT_ERROR;
								response.Text = "Timeout";
								break;
							}
						// A request error falls back to a full SDK login. The return skips the
						// callback below, because DefaultLogin will invoke it itself.
						case CommonResponse.ERROR_WHEN_REQUEST:
							{
								DefaultLogin (callback);
								return;
							}
						}
						// CheckToken reports NOT_ERROR when the profile list is empty or the id
						// does not match. That code matches no case, so it arrives here with only
						// IsTryRefreshSession set.
						callback.Invoke (response);
					});
			}
		}
		/// <summary>
		/// Ignores any saved session and always goes through the SDK login, ending in the same
		/// token parsing as DefaultLogin.
		/// </summary>
		public override void LoginForce (Action<LoginResponse> callback)
		{
			LoginWithSDK ((string result) => 
				{
					GetTokenCallback (result, callback);
				});
		}

		/// <summary>
		/// Local state and saved credentials are cleared at once. The caller's success response is
		/// held back until the SDK reports LoggedOut.
		/// </summary>
		public override void Logout (Action<BaseResponse> callback)
		{
			IsLogined = false;
			_accessToken = string.Empty;
			_userID = string.Empty;
			ClearLoginData ();
			BaseResponse response = new BaseResponse ();
			response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
			CoroutineExtensions.Execute (LogoutWithSdkDelay (callback, response));
		}
		/// <summary>
		/// Waits 0.3 s before asking the SDK to log out. The callback fires from
		/// VkApiInstance_LoggedOut, so it never runs if the SDK does not raise that event.
		/// </summary>
		IEnumerator LogoutWithSdkDelay (Action<BaseResponse> callback, BaseResponse response)
		{
			yield return new WaitForSeconds (0.3f);
			LogoutWithSDK (() => 
				{
					callback.Invoke (response);
				});
		}
		/// <summary>
		/// The link is appended to the message text after a space and is also passed on as a wall
		/// attachment.
		/// </summary>
		public override void PostWall (PostWallData post, Action<BaseResponse> callback)
		{
			string contentTitle = string.Empty;
			string message = string.Empty;
			string imageFilename = string.Empty;
			string link = string.Empty;
			post.GetData (SocialNetworkType.VK, out message, out link, out imageFilename, out contentTitle);
			message += " " + link;
			if (!string.IsNullOrEmpty (imageFilename))
			{
				// A name containing "photo-" is treated as an existing VK photo id and attached
				// directly. Anything else is uploaded first, and the photo id returned in
				// uploadResult.Text is attached instead.
				if (imageFilename.Contains ("photo-"))
				{
					PerformWallPost (message, link, imageFilename, callback);
				}
				else
				{
					UploadPhoto(imageFilename, 
						(BaseResponse uploadResult) => 
						{
							switch (uploadResult.Code) 
							{
							case CommonResponse.SUCCESS_FIELD_VALUE :
								{
									PerformWallPost(message, link, uploadResult.Text, callback);
									break;
								}
							default: 
								{
									// A failed upload ends the post here, and the upload's
									// response is forwarded unchanged.
									callback.Invoke(uploadResult);
									break;
								}
							}
						});
				}
			}
			else
			{
				PerformWallPost (message, link, string.Empty, callback);
			}
		}
		/// <summary>
		/// Resets the loop fields and starts sending to REQUEST_DATA.UserIds one friend at a time.
		/// The final result goes to callback.
		/// </summary>
		public override void AppRequset (InviteData requestData, Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse ();
			response.Code = CommonResponse.NOT_ERROR;
			REQUEST_DATA = requestData; //Setup request data to instance
			REQUEST_INDEX = -1; //Sets start friends id to -1
			IS_ONE_SUCCESS_REQUEST = false; // Sets to detect was once sucess request
			AppCicleRequset (callback); //Start requset

		}
		//Start invite request
		public void AppCicleRequset (Action<BaseResponse> callback)
		{
			// Handles one friend per call. The next call comes only from OnRequestCallback after
			// a success or a confirmation. An empty UserIds list ends at once with SUCCESS.
			CALLBACK_REQUEST = callback;
			REQUEST_INDEX++; //Go to next friend
			//Gets all params
			string user_ids = string.Empty;
			string message = string.Empty;
			string imageFilename = string.Empty;
			REQUEST_DATA.GetData (SocialNetworkType.VK, out message, out imageFilename);
			//Gets and user id for send by calculating
			if (REQUEST_DATA.UserIds.Length > 0 && REQUEST_INDEX < REQUEST_DATA.UserIds.Length)
			{
				// Example with three ids: calls with index 0, 1 and 2 send to those friends. The
				// fourth call reaches index 3, takes the branch below and reports SUCCESS.
				user_ids = REQUEST_DATA.UserIds [REQUEST_INDEX];
			}
			else if (REQUEST_INDEX >= REQUEST_DATA.UserIds.Length) //If reached last id - call final callback
			{
				callback.Invoke (new BaseResponse (){Code = CommonResponse.SUCCESS_FIELD_VALUE});
				return;
			}
			else
			{
				callback.Invoke (new BaseResponse () { Code = CommonResponse.NOT_ERROR });
				return;
			}
			//Generate dictionary for webrequest
			Dictionary<string, string> args = new Dictionary<string, string> ();
			// The values go into the query string as given. PrepareRequest does not escape them.
			args.Add("access_token", _accessToken);
			args.Add("text", message);
			args.Add("type", "request");
			args.Add("user_id", user_ids);
			args.Add("v", "5.37");
			//Craft HttpRequest
			HttpRequest request = new HttpRequest ();
			// Passing false leaves the base address off, so VkApiInstance.Call receives only the
			// method name and the query string.
			request.Url = PrepareRequest ("apps.sendRequest", args, false);
			//Send post message request
			VkApi.VkApiInstance.Call (request.Url, OnRequestCallback, null);
		}

		//Response about sendRequest
		private void OnRequestCallback(VkResponseRaw vkResponseRaw, object[] objects)
		{
			// Parsed only so that, on error 17, the redirect_uri inside the "error" object can be
			// read.
			JSON jsonApprResponce = new JSON (vkResponseRaw.text);
			//Error 17.
			com.playGenesis.VkUnityPlugin.Error apprError = com.playGenesis.VkUnityPlugin.Error.Deserialize(vkResponseRaw.text);
			// Error code 17 means the request needs the user's confirmation on the page given in
			// redirect_uri. The web view's result string is then checked for success=1.
			if (apprError.error_code == "17")
			{
				Log.Info ("Need to approve, open redirect:", LogContext.Default);
				//Open web-auth
				CreateWebView(jsonApprResponce.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, (s)=>
					{
						//On request window closed callback
						Log.Info ("CALLBACK RESULT: " + s, LogContext.Default);

						if(s.Contains("success=1")) //user confirm invitation dialog
						{
							Log.Info("User approve with invite. Send!", LogContext.Default);
							// Re-sends the original request after confirmation. Whatever that
							// second call returns, it counts as a success and moves on to the next
							// friend.
							VkApi.VkApiInstance.Call(vkResponseRaw.request, (VkResponseRaw a, object[] b)=>
								{
									IS_ONE_SUCCESS_REQUEST = true;
									AppCicleRequset(CALLBACK_REQUEST);
								}, null
							);
						}
						else //user cancel dialog
						{
							// Cancelling the dialog ends the whole loop, so the remaining friends
							// get no request.
							CALLBACK_REQUEST.Invoke (!IS_ONE_SUCCESS_REQUEST ? new BaseResponse (){ Code = CommonResponse.ERROR_WHEN_REQUEST } 
								: new BaseResponse (){ Code = CommonResponse.SUCCESS_FIELD_VALUE });
						}
					});
			}
			else if (string.IsNullOrEmpty(apprError.error_code))
			{
				// No error code means the request went through directly, so the loop moves on to
				// the next friend.
				IS_ONE_SUCCESS_REQUEST = true;
				AppCicleRequset(CALLBACK_REQUEST);
			}
			else
			{
				// Any other error ends the loop here.
				if (CALLBACK_REQUEST != null)
					CALLBACK_REQUEST.Invoke (!IS_ONE_SUCCESS_REQUEST ? new BaseResponse (){ Code = CommonResponse.ERROR_WHEN_REQUEST } 
						: new BaseResponse (){ Code = CommonResponse.SUCCESS_FIELD_VALUE });
			}
		}

		/// <summary>
		/// Sends a single invite to the first id only, using the fixed text, and maps the bool from
		/// OnInviteCallback to SUCCESS or ERROR_WHEN_REQUEST.
		/// </summary>
		public override void Invite(InviteData invite, Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse();
			string user_ids = string.Empty;

			if (invite.UserIds.Length > 0)
				user_ids = invite.UserIds[0];
			else
			{
				// An empty id list returns at once a response with no code assigned here.
				callback.Invoke (response);
				return;
			}

			Dictionary<string, string> args = new Dictionary<string, string> ();
			args.Add("access_token", _accessToken);
			args.Add("text", "Привет, мне нужна твоя помощь в игре!");
			args.Add("type", "invite");
			args.Add("user_id", user_ids);
			args.Add("v", "5.37");
			HttpRequest request = new HttpRequest ();
			request.Url = PrepareRequest ("apps.sendRequest", args, false);
			VkApi.VkApiInstance.Call (request.Url, (VkResponseRaw vkResponseRaw, object[] objects) =>
				{OnInviteCallback(vkResponseRaw, objects, (bool success) => 
						{
							if(success)
							{
								response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
							}
							else
							{
								response.Code = CommonResponse.ERROR_WHEN_REQUEST;
							}
							callback.Invoke(response);
						});
				}, null);

		}

		/// <summary>
		/// Reports true for any first response whose error code is not 17, whether there is no
		/// error or a different one. Only the confirmation path inspects the error of the resent
		/// request.
		/// </summary>
		private void OnInviteCallback(VkResponseRaw vkResponseRaw, object[] objects, Action<bool> callback)
		{
			JSON json = new JSON (vkResponseRaw.text);
			com.playGenesis.VkUnityPlugin.Error error = com.playGenesis.VkUnityPlugin.Error.Deserialize(vkResponseRaw.text);
			if (error.error_code == "17")
			{
				//Invite dialog open webview
				CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, (s)=>
					{									
						Log.Info("Step 1", LogContext.Default);
						if(s.Contains("success=1"))
						{
							Log.Info("Step 2", LogContext.Default);
							// After the user confirms, the same request is sent again. Its error
							// field alone decides the result.
							VkApi.VkApiInstance.Call(vkResponseRaw.request, (innerResponse, innerObjects) =>
							{
								Log.Info("Step 3: response: " + innerResponse.text, LogContext.Default);
								com.playGenesis.VkUnityPlugin.Error innerError = com.playGenesis.VkUnityPlugin.Error.Deserialize(innerResponse.text);
								Log.Info("Inner error is null? " + innerError, LogContext.Default);
								if(innerError != null && !string.IsNullOrEmpty(innerError.error_code))
								{
									Log.Info("Step false", LogContext.Default);
									callback.Invoke(false);
								}
								else
								{
									Log.Info("Step true", LogContext.Default);
									callback.Invoke(true);
								}
							}, null);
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
		public void StartRequestHelpQuery(Action<bool> onRequestWindowClosed)
		{

		}
		/// <summary>
		/// Sends to friends[0]. After each confirmed dialog it removes that friend and recurses, so
		/// the caller's list is consumed. An empty list, as after the last friend's confirmation,
		/// invokes onRequestWindowClosed at once. requestOnce becomes true once a request has been
		/// confirmed, and it is what the callback receives.
		/// </summary>
		void HelpRequestQuery(List<SocialProfile> friends, Action<bool> onRequestWindowClosed, bool requestOnce = false)
		{
			// Example with friends [A, B]: A's dialog is confirmed, so A is removed and B is sent.
			// B is confirmed, the list is now empty, and the callback receives true.
			if(friends.Count <= 0)
			{
				onRequestWindowClosed.Invoke(requestOnce);
				return;
			}
			
			Dictionary<string, string> args = new Dictionary<string, string> ();
			args.Add("access_token", _accessToken);
			args.Add("text", "Привет, мне нужна твоя помощь в игре!");
			args.Add("type", "request");
			args.Add("user_id", friends[0].Uid);
			args.Add("v", "5.37");
			HttpRequest request = new HttpRequest ();
			request.Url = PrepareRequest ("apps.sendRequest", args, false);
			//Send real time help request
			VkApi.VkApiInstance.Call (request.Url, (VkResponseRaw raw, object[] objects) =>
				OnHelpRequestCallback(raw, objects, friends, requestOnce, onRequestWindowClosed), null);

		}
		/// <summary>
		/// Only error 17 continues the chain. A response with no error, or with any other error,
		/// ends it here with requestOnce, and the first friend stays in the list.
		/// </summary>
		private void OnHelpRequestCallback(VkResponseRaw vkResponseRaw, object[] objects, List<SocialProfile> friends, bool requestOnce, Action<bool> onRequestWindowClosed)
		{
			JSON json = new JSON (vkResponseRaw.text);
			com.playGenesis.VkUnityPlugin.Error error = com.playGenesis.VkUnityPlugin.Error.Deserialize(vkResponseRaw.text);
			if (error.error_code == "17")
			{
				//Open help dialog window
				CreateWebView(json.ToJSON("error").ToString("redirect_uri"), "https://oauth.vk.com/blank.html", SocialNetworkType.VK, (s)=>
					{
						if(s.Contains("success=1"))
						{
							//Send query to help
							VkApi.VkApiInstance.Call(vkResponseRaw.request, null, null);
							//Remove first element for next invite personal use
							friends.RemoveAt(0);
							//Run recursively callback
							HelpRequestQuery(friends, onRequestWindowClosed, true);
						}
						else
						{
							//Cancel invite - callback on close
							onRequestWindowClosed.Invoke(requestOnce);
						}
					});
			}
			else //Other error
			{
				onRequestWindowClosed.Invoke(requestOnce);
			}
		}
		/// <summary>
		/// Chooses between all friends and friends who use the app. Both return ids only, and
		/// PerformGetFriends follows up with a second request for their profiles.
		/// </summary>
		public override void GetFriends (GetFriendsOptions options, Action<FriendsListResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string> ();
			args.Add("access_token", _accessToken);
			string url = string.Empty;
			if (options.InApp) 
			{
				url = PrepareRequest("friends.getAppUsers", args, true);
			}
			else 
			{
				url = PrepareRequest("friends.get", args, true);
			}
			PerformGetFriends(url, callback);
		}

		/// <summary>
		/// No user_ids is sent, so the profile requested is the one tied to the token.
		/// GetTokenCallback relies on this to learn the user id after an SDK login.
		/// </summary>
		public override void GetUserProfile (GetProfileOptions options, Action<ProfileResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("fields", PROFILE_FORMAT);
			args.Add("access_token", _accessToken);
			args.Add("v", "5.29");
			string url = PrepareRequest (USERS_GET, args, true);
			HttpRequest request = new HttpRequest ();
			request.Url = url;
			StartWebRequest (request, (httpResponse) => 
				{
					OnGetUserProfileFinished(httpResponse, callback);
				});
		}
		/// <summary>
		/// Validates a token by asking users.get with it. OnCheckTokenFinished accepts it only if
		/// the returned user matches id.
		/// </summary>
		public override void CheckToken (string token, string id, Action<BaseResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("fields", PROFILE_FORMAT);
			args.Add("access_token", token);
			args.Add("v", "5.29");
			string url = PrepareRequest (USERS_GET, args, true);
			HttpRequest request = new HttpRequest ();
			request.Url = url;
			StartWebRequest (request, (httpResponse) => 
				{
					OnCheckTokenFinished(httpResponse, id, callback);
				});
		}
		//Other methods
		private void OnGetUserProfileFinished(HttpResponse httpResponse, Action<ProfileResponse> callback)
		{
			// On success only the first profile in the response is used.
			ProfileResponse response = new ProfileResponse();
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
					VKPesonResponce result = new VKPesonResponce();
					JSON json = new JSON(httpResponse.www.text);
					result.ReadFromJson(json);
					response.Profile = result.response[0];
					response.Text = httpResponse.www.text;
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.error;
					break;
				}
			case HttpResponseType.Timeout: 
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					break;
				}
			}
			// Logs the body for every outcome, including timeouts and errors, before handing the
			// response back.
			Log.Info("User profile - " + httpResponse.www.text, LogContext.Social);
			callback.Invoke (response);
		}
		/// <summary>
		/// Extracts the token from a string such as "x#access_token=abc&amp;user_id=5". Splitting
		/// on '#', '&amp;' and '?' gives "x", "access_token=abc" and "user_id=5", and the second
		/// part yields "abc". The SDK path sends just "access_token=abc", which parses the same
		/// way.
		/// </summary>
		private void GetTokenCallback(string webViewString, Action<LoginResponse> callback)
		{
			LoginResponse response = new LoginResponse();
			// A null or empty string comes from AccessDenied or the resume timeout, and both
			// become CANCEL_ERROR.
			if(string.IsNullOrEmpty(webViewString))
			{
				response.Code = CommonResponse.CANCEL_ERROR;
				response.Text = "Cancel";
				callback.Invoke(response);
				return;
			}
			char[] anchors = { '#', '&', '?' };
			char[] equal = { '=' };
			string[] parts = webViewString.Split(anchors);
			foreach (string part in parts)
			{
				string[] tokens = part.Split(equal);
				// A part must split into exactly one name and one value, so a pair whose value
				// contains '=' is skipped.
				if (tokens.Length == 2 && tokens[0] == "access_token")
				{
					_accessToken = tokens[1];
					// The adapter counts as logged in once a token is found. _userID is set only
					// after the profile request succeeds.
					IsLogined = true;
					GetUserProfile(new GetProfileOptions(), (ProfileResponse profileResponse) => 
						{
							OnGetUserProfileTokenFinished(profileResponse, callback);
						});
					return;
				}
			}
			// Reached when no access_token pair is present; the response goes back without a code
			// assigned here.
			callback.Invoke(response);
		}
		/// <summary>
		/// On success this saves the token and uid so the next Login can restore the session. On
		/// error or timeout the token and IsLogined set by GetTokenCallback stay as they are.
		/// </summary>
		private void OnGetUserProfileTokenFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
		{
			LoginResponse result = new LoginResponse();
			switch (profileResponse.Code)
			{
			case CommonResponse.SUCCESS_FIELD_VALUE:
				{
					BaseAuthData authData = new BaseAuthData();
					authData.access_token = _accessToken;
					authData.user_id = profileResponse.Profile.Uid;
					_userID = profileResponse.Profile.Uid;
					SaveLoginData(authData);
					result.Code = CommonResponse.SUCCESS_FIELD_VALUE;
					result.AccessToken = _accessToken;
					result.UserId = _userID;
					result.Type = SocialNetworkType.VK;
					result.Text = profileResponse.Text;
					_userProfile = profileResponse.Profile;
					break;
				}
			case CommonResponse.ERROR_WHEN_REQUEST:
				{
					result.Code = CommonResponse.ERROR_WHEN_REQUEST;
					break;
				}
			case CommonResponse.TIMEOUT_ERROR:
				{
					result.Code = CommonResponse.TIMEOUT_ERROR;
					result.Text = "Timeout";
					break;
				}
			}
			callback.Invoke(result);
		}
		private void OnCheckTokenFinished(HttpResponse httpResponse, string id, Action<BaseResponse> callback)
		{
			// NOT_ERROR is kept when a successful reply has no profiles or belongs to another
			// user, and Login treats neither case as a restored session.
			BaseResponse response = new BaseResponse(){Code = CommonResponse.NOT_ERROR};
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					VKPesonResponce result = new VKPesonResponce();
					JSON json = new JSON(httpResponse.www.text);
					result.ReadFromJson(json);
					//Need and id check because of reaction on deleting content of site (not equal personal id)
					if(result.response.Length > 0 && result.response[0].uid.ToString() == id)
					{
						response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
						response.Text = httpResponse.www.text;													
						_userProfile = result.response [0];						
					}
					break;
				}
			case HttpResponseType.Timeout:
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					response.Text = "Timeout";
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.text;
					break;
				}
			}
			callback.Invoke(response);
		}
		/// <summary>
		/// Same SDK login and token parsing as LoginForce, used by Login when no saved session can
		/// be used.
		/// </summary>
		private void DefaultLogin(Action<LoginResponse> callback)
		{
			LoginWithSDK((string result) => 
				{
					GetTokenCallback(result, callback);
				});
		}
		private void PerformGetFriends(string url, Action<FriendsListResponse> callback)
		{
			HttpRequest request = new HttpRequest ();
			request.Url = url;
			StartWebRequest(request, (HttpResponse httpResponse) =>
				{
					OnGetFriendsArrayFinished(httpResponse, callback);
				});
		}
		/// <summary>
		/// The first step gets friend ids. The callback is invoked here only for the empty, timeout
		/// and error cases; otherwise a second request for the profiles calls it.
		/// </summary>
		private void OnGetFriendsArrayFinished(HttpResponse httpResponse, Action<FriendsListResponse> callback)
		{
			FriendsListResponse response = new FriendsListResponse();
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					JSON json = new JSON(httpResponse.www.text);
					VKIdsResponce responce = new VKIdsResponce();
					responce.ReadFormJson(json);
					if(responce.response.Length > 0)
					{
						// Collect user_ids. user_ids must be set to a comma-seperated list of IDs. https://vk.com/dev/users.get
						// Limit to 400 user ids: http://vk.com/dev/execute 
						string user_ids = string.Empty;
						// Example: for ids 7, 8 and 9 the loop builds "7,8,9,". With 450 ids only
						// the first 400 are joined.
						for (int i = 0, len = Mathf.Min(responce.response.Length, 400); i < len; i++) 
						{
							user_ids+= responce.response[i] + ",";
						}
						// Drops the trailing comma left by the loop.
						string ids = user_ids.Trim(new char[]{','});

						Dictionary<string, string> args = new Dictionary<string, string>();
						args.Add("fields", PROFILE_FORMAT);
						args.Add("v", "5.29");
						args.Add("access_token", _accessToken);
						args.Add("user_ids", ids);
						HttpRequest request = new HttpRequest ();
						request.Url = PrepareRequest (USERS_GET, args, true);
						StartWebRequest (request, (httpResponseProfiles) => 
							{
								OnGetFriendsProfilesFinished (httpResponseProfiles, callback);
							});
					}
					else
					{
						// No friends ends with SUCCESS and an empty list, without a second
						// request.
						response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
						response.Text = "no friends";
						VKPesonResponce responceV = new VKPesonResponce();
						responceV.ReadFromJson(json);
						List<SocialProfile> profileList = new List<SocialProfile>();
						response.FriendsList = profileList;
						callback(response);
					}
					break;
				}
			case HttpResponseType.Timeout:
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					response.Text = "Timeout";
					callback.Invoke(response);
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.text;
					callback.Invoke(response);
					break;
				}
			}
		}
		private void OnGetFriendsProfilesFinished (HttpResponse httpResponse, Action<FriendsListResponse> callback)
		{
			FriendsListResponse response = new FriendsListResponse();
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
					response.Text = httpResponse.www.text;
					VKPesonResponce responce = new VKPesonResponce();
					JSON json = new JSON(httpResponse.www.text);
					responce.ReadFromJson(json);
					List<SocialProfile> profileList = new List<SocialProfile>();
					// Copies the profiles in the order the API returned them.
					for (int i = 0; i < responce.response.Length; i++)
					{
						profileList.Add(responce.response[i]);
					}
					response.FriendsList = profileList;
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.text;
					break;
				}
			case HttpResponseType.Timeout:
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					response.Text = "Timeout";
					break;
				}
			}
			callback.Invoke(response);
		}
		private void PerformWallPost(string message, string linkUrl, string pictureID, Action<BaseResponse> callback)
		{
			// Only the message is escaped here. PrepareRequest inserts every value as given.
			string unscaped = WWW.EscapeURL (message);
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("access_token", _accessToken);
			args.Add("message", unscaped);
			//Add to body url and picture_id
			string attachments = string.Empty;
			if (!string.IsNullOrEmpty(pictureID))
			{
				// Example: pictureID "P" and link "L" build "P,L,", which is trimmed to "P,L".
				// With only a link the result is "L".
				attachments += pictureID + ",";
			}
			if (!string.IsNullOrEmpty(linkUrl))
			{
				attachments += linkUrl + ",";
			}
			if (!string.IsNullOrEmpty(attachments))
			{
				args.Add("attachments", attachments.Trim(new char[]{','}));
			}
			string url = PrepareRequest("wall.post", args, true);
			HttpRequest request = new HttpRequest ();
			request.Url = url;
			StartWebRequest(request, (HttpResponse httpResponse) =>
				{
					OnPerformWallPostFinished(httpResponse, callback);
				});
		}
		/// <summary>
		/// Sends no access token, only the stored user id. The raw HttpResponse is passed back to
		/// the caller without interpretation.
		/// </summary>
		public void PerformIsMember(string groupId, Action<HttpResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("user_id", _userID);
			args.Add("group_id", groupId);
			args.Add("extended", "0");
			HttpRequest request = new HttpRequest ();
			string url = PrepareRequest("groups.isMember", args, true);
			request.Url = url;
			StartWebRequest(request, callback);
		}
		/// <summary>
		/// Joins the group with the current token and hands the raw HttpResponse to the caller.
		/// </summary>
		public void PerformJoinGroup(string groupId, Action<HttpResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("group_id", groupId);
			args.Add("access_token", _accessToken);
			HttpRequest request = new HttpRequest ();
			string url = PrepareRequest("groups.join", args, true);
			request.Url = url;
			Log.Info("rquest:groups.join group_id=" + groupId, LogContext.Default);
			StartWebRequest(request, callback);
		}
		/// <summary>
		/// The mapping from HTTP result to a response code is left to the base class helper.
		/// </summary>
		private void OnPerformWallPostFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
		{			
			BaseResponse response = GetBaseResponeFromHttp(httpResponse);
			callback.Invoke(response);
		}
		/// <summary>
		/// Three chained requests: get a wall upload server, have a fixed relay endpoint copy the
		/// picture to it, then save the uploaded photo. Each failure ends the chain with its own
		/// callback.
		/// </summary>
		private void UploadPhoto(string pictureUrl, Action<BaseResponse> callback)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			args.Add("access_token", _accessToken);
			HttpRequest request = new HttpRequest();
			request.Url = PrepareRequest("photos.getWallUploadServer", args, true);
			StartWebRequest(request, (HttpResponse httpResponseUploadServer) =>
				{
					OnGetUploadServerFinished(httpResponseUploadServer, pictureUrl, callback);
				});
		}
		private void OnGetUploadServerFinished(HttpResponse httpResponse, string pictureUrl, Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse();
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					VKUploadServerRoot result = new VKUploadServerRoot();
					result.ReadFromJson(new JSON(httpResponse.www.text));
					// The picture URL is appended as given. upload_url is escaped because it is
					// nested as the value of dst and carries its own query string.
					StringBuilder stringBuilder = new StringBuilder("http://wordgame.example/PostImage.ashx?src=");
					stringBuilder.Append(pictureUrl);
					stringBuilder.Append("&dst=");
					stringBuilder.Append(WWW.EscapeURL(result.response.upload_url));
					HttpRequest request = new HttpRequest();
					request.Url = stringBuilder.ToString();
					StartWebRequest(request, (httpResponseCut) =>
						{
							UploadToServer(httpResponseCut, callback);
						}
					);
					break;
				}
			case HttpResponseType.Timeout:
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					callback.Invoke(response);
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.error;
					callback.Invoke(response);
					break;
				}
			// Any other response type reports a fresh response with no code assigned here.
			default:
				{
					callback.Invoke(response);
					break;
				}
			}
		}
		/// <summary>
		/// Parses the relay's reply as the upload result and passes its server, photo and hash
		/// values on to photos.saveWallPhoto.
		/// </summary>
		private void UploadToServer(HttpResponse httpResponse, Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse();
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					UploadResult result = new UploadResult();
					result.ReadFromJson(new JSON(httpResponse.www.text));
					Log.Info(httpResponse.www.text, LogContext.Default);
					Dictionary<string, string> args = new Dictionary<string, string>();
					args.Add("server", result.server.ToString());
					args.Add("photo", result.photo.ToString());
					args.Add("hash", result.hash.ToString());
					args.Add("access_token", _accessToken);
					string url = PrepareRequest("photos.saveWallPhoto", args, true);
					// Percent-encodes the finished URL, because PrepareRequest inserted the photo
					// and hash values without escaping.
					url = Uri.EscapeUriString(url);
					HttpRequest request = new HttpRequest ();
					request.Url = url;
					StartWebRequest(request, (httpResponseUpload) => 
						{
							OnUploadFinished(httpResponseUpload, callback);
						});
					// Returns instead of breaking, so the callback below is left to
					// OnUploadFinished.
					return;
				}
			case HttpResponseType.Timeout: 
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					response.Text = "Timeout";
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.error;
					break;
				}
			}
			callback.Invoke(response);
		}
		private void OnUploadFinished(HttpResponse httpResponse, Action<BaseResponse> callback)
		{
			Log.Info("response: " + httpResponse.www.text, LogContext.Default);
			BaseResponse response = new BaseResponse();
			Debug.LogError(httpResponse.www.text);
			switch (httpResponse.Type) 
			{
			case HttpResponseType.Success:
				{
					// A body that contains "error" in any letter case is returned as NOT_ERROR
					// with the raw text. PostWall then forwards it instead of posting.
					if (!httpResponse.www.text.ToLower().Contains("error"))
					{
						response.Code = CommonResponse.SUCCESS_FIELD_VALUE;
						VKPhotoRoot result = new VKPhotoRoot();
						result.ReadFromJson(new JSON(httpResponse.www.text));
						Log.Info(httpResponse.www.text, LogContext.Default);
						// The first saved photo's id becomes Text, and PostWall passes it to
						// PerformWallPost as the picture id.
						response.Text = result.response[0].id;
					}
					else
					{
						response.Code = CommonResponse.NOT_ERROR;
						response.Text = httpResponse.www.text;
					}
					break;
				}
			case HttpResponseType.Timeout: 
				{
					response.Code = CommonResponse.TIMEOUT_ERROR;
					response.Text = "Timeout";
					break;
				}
			case HttpResponseType.Error:
				{
					response.Code = CommonResponse.ERROR_WHEN_REQUEST;
					response.Text = httpResponse.www.error;
					break;
				}
			}
			callback.Invoke(response);
		}
		//Request helpers
		private string PrepareRequest(string methodName, Dictionary<string, string> args = null, bool isAddVkApi = true)
		{
			// Example: "wall.post" with access_token T and message M gives the base address plus
			// "wall.post?access_token=T&message=M" once the trailing '&' is trimmed. With no args
			// it ends in "wall.post?".
			StringBuilder requestBuilder = new StringBuilder();
			if (isAddVkApi) 
			{
				// The environment variable VK_API_URL, when set, points the VK API calls at another server (the stand-in on
				// this machine in tests).
				requestBuilder.Append(Environment.GetEnvironmentVariable("VK_API_URL") ?? VKAPI);
			}
			requestBuilder.AppendFormat("{0}?", methodName);
			if (args != null)
			{
				foreach (KeyValuePair<string, string> argValue in args)
				{
					requestBuilder.AppendFormat("{0}={1}&", argValue.Key, argValue.Value);
				}
			}
			return requestBuilder.ToString().Trim(new char[]{'&'});
		}
		//Save-load of data
		void SaveLoginData(BaseAuthData data)
		{
			// The auth JSON is encrypted before it is stored. The "fb" entry is also overwritten
			// with an empty string.
			string serialized = data.GetJson().serialized;
			PlayerPrefs.SetString(VK_KEY, Encrypt (serialized));
			PlayerPrefs.SetString("fb", string.Empty);
		}
		/// <summary>
		/// Removes only the saved VK auth data.
		/// </summary>
		public override void ClearLoginData()
		{
			if (PlayerPrefs.HasKey(VK_KEY))
			{
				PlayerPrefs.DeleteKey(VK_KEY);
			}
		}
		/// <summary>
		/// Returns null when the key is missing or decrypts to an empty string, and Login then
		/// falls back to the SDK login.
		/// </summary>
		BaseAuthData LoadAuthData()
		{
			if (PlayerPrefs.HasKey(VK_KEY))
			{
				string authString = Decrypt(PlayerPrefs.GetString(VK_KEY));
				if (!string.IsNullOrEmpty(authString))
				{
					JSON json = new JSON(authString);
					BaseAuthData loginData = new BaseAuthData();
					loginData.ReadFromJson(json);
					return loginData;
				}
				else
					return null;
			}
			return null;
		}
		/// <summary>
		/// If the SDK has still not answered 2 s after the app resumes, the pending login is
		/// reported as cancelled with null. Clearing _sdkLoginCallback means a later LoggedIn or
		/// AccessDenied event finds no callback to call.
		/// </summary>
		IEnumerator WaitCallback()
		{
			_isWaitTimeOutStarted = true;
			yield return new WaitForSeconds(2);
			if (_isLoginWithSDKStarted)
			{
				if (_sdkLoginCallback != null)
				{
					_sdkLoginCallback(null);
					_sdkLoginCallback = null;
				}
				_isWaitTimeOutStarted = false;
			}
		}
		// SDK
		void LoginWithSDK(Action<string> callback)
		{
			// The flag is set before the SDK login starts, so a resume during the login screen
			// sees a pending login.
			_isLoginWithSDKStarted = true;
			_sdkLoginCallback = callback;
			VkApi.VkApiInstance.Login();
		}
		void LogoutWithSDK(Action callback)
		{
			_sdkLogoutCallback = callback;
			VkApi.VkApiInstance.Logout();
		}
		/// <summary>
		/// Besides reporting the logout, this clears both login flags so that no resume timeout
		/// will fire afterwards.
		/// </summary>
		void VkApiInstance_LoggedOut()
		{
			if (_sdkLogoutCallback != null)
			{
				_sdkLogoutCallback.Invoke();
			}
			_isLoginWithSDKStarted = false;
			_isWaitTimeOutStarted = false;
		}
		//Answer for login request in sdk - Login on new account
		void VkApiInstance_LoggedIn()
		{
			// Wraps the SDK token as "access_token=..." so that GetTokenCallback parses it the
			// same way as a web view result.
			if (_sdkLoginCallback != null)
			{
				_sdkLoginCallback.Invoke(string.Format("access_token={0}", VkApi.currentToken.access_token));
			}
			_isLoginWithSDKStarted = false;
			_isWaitTimeOutStarted = false;
		}
		//Login error response
		void VkApiInstance_AccessDenied(object sender, ErrorInfo e)
		{
			// A null result is turned into CANCEL_ERROR by GetTokenCallback.
			if (_sdkLoginCallback != null)
			{
				_sdkLoginCallback.Invoke(null);
			}
			_isLoginWithSDKStarted = false;
			_isWaitTimeOutStarted = false;
			Log.Info(_isLoginWithSDKStarted.ToString(), LogContext.Default);
		}
		/// <summary>
		/// On resume (paused false) with an SDK login pending and no timer running, this starts
		/// WaitCallback, so a login the SDK never answers ends as a cancel after 2 s.
		/// </summary>
		void OnApplicationPause(bool paused)
		{
			if (!paused && _isLoginWithSDKStarted && !_isWaitTimeOutStarted)
			{
				Log.Info("Wait timeout started", LogContext.Default);
				CoroutineExtensions.Execute(WaitCallback());
			}	
		}
	}
}
