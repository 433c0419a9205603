/*
 * Connects the game to the OK social network through its OAuth pages and its REST API. It covers
 * login, session restore, token refresh, wall posting through a web view, friend lists and the
 * current user's profile. Login first tries the session saved in PlayerPrefs and checks it with
 * users.getCurrentUser. If that reply holds an error it refreshes the access token, and otherwise
 * it can fall back to the browser authorization-code flow. Each fb.do call is built and signed by
 * PrepareRequset from _publicKey (set in Init), the app secret _appKey and an access token. The
 * response handlers report 10 on success, -11 on error and -12 on timeout through callbacks.
 */
using UnityEngine;
using System;
using JsonObject;
using Social;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using IntegrationData.HttpUtils;

namespace Social.Integration
{
	public class OKMobileAdapter : BaseSocialAdapter
	{
		/// <summary>
		/// Holds the fields read from a token endpoint reply. ReadFromJson and ToJsonString use the
		/// same three keys, so a serialized object reads back with the same values.
		/// </summary>
		public class OKTokenResponce
		{
			private const string ACCESS_TOKEN_KEY = "access_token";

			private const string REFRESH_TOKEN_KEY = "refresh_token";

			private const string TOKEN_TYPE_KEY = "user_id";
	
			public string access_token;
			public string token_type;
			public string refresh_token;

			public OKTokenResponce ()
			{
			}

			public void ReadFromJson (JSON jsonObject)
			{
				access_token = jsonObject.ToString (ACCESS_TOKEN_KEY);
				refresh_token = jsonObject.ToString (REFRESH_TOKEN_KEY);
				token_type = jsonObject.ToString (TOKEN_TYPE_KEY);
			}

			public string ToJsonString ()
			{
				JSON json = new JSON ();

				json.fields.Add (ACCESS_TOKEN_KEY, access_token);
				json.fields.Add (REFRESH_TOKEN_KEY, refresh_token);
				json.fields.Add (TOKEN_TYPE_KEY, token_type);

				return json.serialized;
			}
		}

		/// <summary>
		/// Reads a "uids" string array. OnGetFriendsFinished shapes both friend-method replies into
		/// an object with this key so this one reader serves both.
		/// </summary>
		class OKAppFriendsList
		{
			public const string UIDS_KEY = "uids";
			public string[] uids;

			public void ReadFromJson (JSON jsonObject)
			{
				uids = jsonObject.ToArray<string> (UIDS_KEY);
			}
		}

		/// <summary>
		/// The persisted session. SaveLoginData stores its ToJsonString output and LoadLoginData
		/// reads it back with ReadFromJson, so both methods depend on these three keys staying the
		/// same.
		/// </summary>
		class OKLoginData
		{
			private const string ACCESS_TOKEN_KEY = "access_token";
			
			private const string REFRESH_TOKEN_KEY = "refresh_token";
			
			private const string USER_ID_KEY = "user_id";
			
			public string access_token;
			public string refresh_token;
			public string user_id;

			public OKLoginData ()
			{
			}

			public void ReadFromJson (JSON jsonObject)
			{
				access_token = jsonObject.ToString (ACCESS_TOKEN_KEY);
				refresh_token = jsonObject.ToString (REFRESH_TOKEN_KEY);
                user_id = jsonObject.ToString (USER_ID_KEY);
			}

			public string ToJsonString ()
			{
				JSON json = new JSON ();

				json.fields.Add (ACCESS_TOKEN_KEY, access_token);
				json.fields.Add (REFRESH_TOKEN_KEY, refresh_token);
				json.fields.Add (USER_ID_KEY, user_id);

				return json.serialized;
			}
		}

		class OKInviteResponce
		{
			public int count;
		}

		/// <summary>
		/// Reads the "profiles" array that OnGetFriendsProfilesFinished wraps around the
		/// users.getInfo reply.
		/// </summary>
		class OKUserInfoRoot
		{
			public const string PROFILES_KEY = "profiles";
			public OKSocialProfle[] profiles;

			public void ReadFromJson (JSON jsonObject)
			{
				var profilesArray = jsonObject.ToArray<JSON> (PROFILES_KEY);
				// Profiles are built index for index from the parsed array. An empty reply array
				// gives an empty profiles array, and the friend list is then empty.
				profiles = new OKSocialProfle[profilesArray.Length];
				for (int i = 0; i < profiles.Length; i++) {	
					profiles [i] = new OKSocialProfle ();
					profiles [i].ReadFromJson (profilesArray [i]);
				}
			}
		}

		/// <summary>
		/// Builds the attachment JSON for a mediatopic post: a "media" array whose first item is
		/// the text part and whose second is the app part.
		/// </summary>
		public class MediaPostAttachment
		{
			public MediapostAttachmentApp app;
			public MediapostAttachmentText text;

			public MediaPostAttachment ()
			{
				app = new MediapostAttachmentApp ();
				text = new MediapostAttachmentText ();
			}

			public string ToJsonString ()
			{
				JSON rootJson = new JSON ();

				JSON[] mediaItems = new JSON[2];
				mediaItems [0] = text.ToJsonObject ();
				mediaItems [1] = app.ToJsonObject ();

				rootJson.fields.Add ("media", mediaItems);

				return rootJson.serialized;
			}
		}

		public class MediapostAttachmentApp
		{
			public string type;
			public string text;
			public MediapostAttachmentImage[] images;
			public MediapostAttachmentAction[] actions;

			/// <summary>
			/// The constructor allocates one image and one action, so PostWall can fill images[0]
			/// directly.
			/// </summary>
			public MediapostAttachmentApp ()
			{
				type = "app";
				text = "text";
				images = new MediapostAttachmentImage[1];
				images [0] = new MediapostAttachmentImage ();
				actions = new MediapostAttachmentAction[1];
				actions [0] = new MediapostAttachmentAction ();
			}

			/// <summary>
			/// Images are converted in array order and stored under "images" after the type and
			/// text fields.
			/// </summary>
			public JSON ToJsonObject ()
			{
				JSON appJson = new JSON ();
				appJson.fields.Add ("type", type);
				appJson.fields.Add ("text", text);

				JSON[] imageJsons = new JSON[images.Length];
				for (int i = 0; i < imageJsons.Length; i++) {
					imageJsons [i] = images [i].ToJsonObject ();
				}

				JSON[] actJsons = new JSON[actions.Length];
				for (int i = 0; i < actJsons.Length; i++) {
					actJsons [i] = actions [i].ToJsonObject ();
				}

				appJson.fields.Add ("images", imageJsons);
				return appJson;
			}
		}

		public class MediapostAttachmentAction
		{
			public string text;
			public string mark;

			public MediapostAttachmentAction ()
			{
			}

			public JSON ToJsonObject ()
			{
				return new JSON { 
					fields = { { "text", text }, { "mark", mark } }
				};
			}
		}

		public class MediapostAttachmentImage
		{
			public string url;
			public string mark;
			public string title;

			public MediapostAttachmentImage ()
			{
			}

			public JSON ToJsonObject ()
			{
				return new JSON { 
					fields = { { "url", url }, { "mark", mark }, { "title", title } }
				};
			}
		}

		public class MediapostAttachmentText
		{
			public string type;
			public string text;

			public MediapostAttachmentText ()
			{
				type = "text";
			}

			public JSON ToJsonObject ()
			{
				return new JSON { 
					fields = { { "type", type }, { "text", text } }
				};
			}
		}

		/// <summary>
		/// Returned by RefreshToken on success, so Login's callback can tell a refreshed token from
		/// the stored one and take AccessToken from it.
		/// </summary>
		private class OKRefreshTokenResponse : BaseResponse
		{
			public string AccessToken;
		}

		/// <summary>
		/// Parses the JSON left in the web view's final URL after posting. Only "type" is read, and
		/// OnPostWallWebViewFinished treats "success" as a completed post.
		/// </summary>
		public class MediapostWebViewResponse
		{
			public string type;

			public MediapostWebViewResponse ()
			{

			}

			public void ReadFromJsonString (string json)
			{
				JSON jsonObj = new JSON (json);
				type = jsonObj.ToString ("type");
			}

		}

		/// <summary>
		/// PlayerPrefs key under which SaveLoginData stores the session and from which
		/// LoadLoginData and ClearLoginData read and delete it.
		/// </summary>
		private const string OK_KEY = "OK";
		private const string OK_LOGIN = "https://www.odnoklassniki.ru/oauth/authorize";
		private const string OK_TOKEN_URL = "https://api.odnoklassniki.ru/oauth/token.do";
		private const string OK_API = "https://api.odnoklassniki.ru/fb.do?";

		/// <summary>
		/// Sent as redirect_uri in both the authorize request and the code exchange, so those two
		/// values must match. It is also used as st.return for posts and as the prefix stripped
		/// from the post result.
		/// </summary>
		private const string REDIRECT = "http://testdev.static.example/OK/index.html";
		
		/// <summary>
		/// Profile fields requested from users.getInfo for each friend.
		/// </summary>
		private const string PROFILE_FORMAT = "uid,name,pic_1,first_name,last_name,gender,birthday";
		
		private const string PATTERN_TO_ARRAY = "{ \"{0}\": {1}}";

		/// <summary>
		/// Set from saved data in Login or from the token reply in OnTokenRequestFinished.
		/// RefreshToken sends it, and SaveLoginData writes it back unchanged.
		/// </summary>
		private string _refreshToken;

		/// <summary>
		/// Sent as application_key on every fb.do call, so Init must run before any request.
		/// </summary>
		private string _publicKey;

		public OKMobileAdapter ()
		{

		}

		public override LoginResponse GetAuthData ()
		{
			var response = base.GetAuthData ();
			response.Type = SocialNetworkType.OK;
			return response;
		}

		public override void Init (SocialNetworkAppData data, float timeout)
		{
			base.Init (data, timeout);
			_publicKey = data.PublicKey;
		}

		/// <summary>
		/// With a saved session, the refresh token and user ID are restored before CheckToken,
		/// because RefreshToken may run inside it and reads both. Code 10 restores the session and
		/// -12 passes the timeout on. Code -11 falls back to browser login and returns without
		/// invoking the callback, since DefaultLogin will. Any other code, such as a reply whose
		/// uid differs from the saved user, reaches the callback with the response's Code left
		/// unset.
		/// </summary>
		public override void Login (System.Action<LoginResponse> callback)
		{			
			OKLoginData data = LoadLoginData ();
			if (data == null) {
				DefaultLogin (callback);
			} else {
				_refreshToken = data.refresh_token;
				_userID = data.user_id;
				CheckToken (data.access_token, data.user_id, (BaseResponse result) => {
					LoginResponse response = new LoginResponse ();
					response.IsTryRefreshSession = true;
					switch (result.Code) {
					case 10:
						_accessToken = data.access_token;
						// When CheckToken went through RefreshToken, the refreshed token replaces
						// the saved one.
						if (result is OKRefreshTokenResponse) {
							_accessToken = (result as OKRefreshTokenResponse).AccessToken;
						}

						_refreshToken = data.refresh_token;
						_userID = data.user_id;
						response.Text = "RestoreSession";
						IsLogined = true;
						response.Code = 10;
						response.AccessToken = _accessToken;
						response.UserId = _userID;						
						response.Type = SocialNetworkType.OK;
						break;
					case -12:
						response.Code = result.Code;
						response.Text = result.Text;
						break;
					case -11:
						DefaultLogin (callback);
						return;
					}
					callback.Invoke (response);
				});
			}
		}

		/// <summary>
		/// Clears the in-memory credentials and the saved session, so a later Login goes straight
		/// to browser authorization. The callback fires only after the cookies are reset, always
		/// with code 10.
		/// </summary>
		public override void Logout (System.Action<BaseResponse> callback)
		{
			_accessToken = string.Empty;
			IsLogined = false;
			_userID = string.Empty;
			_refreshToken = string.Empty;
			ClearLoginData ();
			BaseResponse logoutResponse = new BaseResponse ();
			logoutResponse.Code = 10;

			ResetCookes (() => {
				callback.Invoke (logoutResponse);	
			});


		}

		/// <summary>
		/// Calls users.getCurrentUser with the given token. PrepareRequset signs with the same
		/// args["access_token"], so this token, not _accessToken, is both sent and signed.
		/// OnCheckTokenRequestFinished compares the returned uid with userId.
		/// </summary>
		public override void CheckToken (string accessToken, string userId, System.Action<BaseResponse> callback)
		{
			Dictionary<string, string> getCurrentUserParams = new Dictionary<string, string> ();
			getCurrentUserParams.Add ("application_key", _publicKey);
			getCurrentUserParams.Add ("access_token", accessToken);

			string getCurrentUrlRequset = PrepareRequset ("users.getCurrentUser", getCurrentUserParams);

			HttpRequest request = new HttpRequest ();
			request.Url = getCurrentUrlRequset;
			StartWebRequest (request, (HttpResponse httpResponse) => {
				OnCheckTokenRequestFinished (httpResponse, userId, callback);	
			});
		}

		/// <summary>
		/// Builds a signed mediatopic widget URL, opens it in a web view that watches for REDIRECT,
		/// and reports the result through OnPostWallWebViewFinished.
		/// </summary>
		public override void PostWall (PostWallData post, System.Action<BaseResponse> callback)
		{
			string message;
			string imgPath;
			string imgUrl;
			string appTitle;
			string postId;

			post.GetData (SocialNetworkType.OK, out message, out imgPath, out imgUrl, out postId);

			if (post.AdditionalData.ContainsKey (AdditionalPostDataType.AppTitle)) {
				appTitle = post.AdditionalData [AdditionalPostDataType.AppTitle];
			} else {
				appTitle = string.Empty;
			}
            
			// The app secret, appended at the end of the signed string.
			string skey = _appKey;

            //POST attachment into the user's mediatopic   
			MediaPostAttachment attach = new MediaPostAttachment ();
			attach.app.images [0].url = imgUrl;
			attach.app.images [0].title = appTitle;
			attach.app.images [0].mark = "mark";
			attach.app.text = string.Empty;
			attach.text.text = message;

			string attachJson = attach.ToJsonString ();
			string redirectUrl = REDIRECT;
			string methodName = "WidgetMediatopicPost";
			
			// The hash covers the raw attachment JSON and return URL, joined in this order with no
			// separators and followed by the secret. The URL below carries escaped copies of the
			// same values, so the two must change together.
			string dataToHash = "st.attachment=" + attachJson + "st.return=" + redirectUrl + skey;
			string md5 = CalcMD5 (dataToHash);

			StringBuilder sbOK = new StringBuilder ();
			sbOK.Append ("https://connect.ok.ru/dk?st.cmd=" + methodName);
			sbOK.AppendFormat ("&st.app={0}", _appId);
			sbOK.AppendFormat ("&st.attachment={0}", WWW.EscapeURL (attachJson));
			sbOK.AppendFormat ("&st.return={0}", WWW.EscapeURL (redirectUrl));
			sbOK.AppendFormat ("&st.popup={0}", "on");
			sbOK.AppendFormat ("&st.silent={0}", "on");
			sbOK.AppendFormat ("&st.signature={0}", md5);

			string link = sbOK.ToString ();
			CreateWebView (link, REDIRECT, SocialNetworkType.OK, (string result) => {
				OnPostWallWebViewFinished(result, callback);
			});
		}

		/// <summary>
		/// Always answers without setting a Code, with the text "Not supported".
		/// </summary>
		public override void Invite (InviteData invite, System.Action<BaseResponse> callback)
		{
			callback.Invoke (new BaseResponse () { Text = "Not supported" });
		}

		/// <summary>
		/// Always answers without setting a Code, with the text "Unsupported".
		/// </summary>
		public override void AppRequset (InviteData requestData, System.Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse ();
			response.Text = "Unsupported";

			callback.Invoke (response);
		}

		/// <summary>
		/// Picks friends.getAppUsers for in-app friends and friends.get otherwise. The flag is
		/// passed on because OnGetFriendsFinished parses the two replies differently.
		/// </summary>
		public override void GetFriends (GetFriendsOptions options, System.Action<FriendsListResponse> callback)
		{
			Dictionary<string, string> getFriendsParams = new Dictionary<string, string> ();
			getFriendsParams.Add ("access_token", _accessToken);
			getFriendsParams.Add ("application_key", _publicKey);

			string method = string.Empty;
			var isInApp = options.InApp;
			
			if (isInApp) {
				method = PrepareRequset ("friends.getAppUsers", getFriendsParams);
			} else {
				method = PrepareRequset ("friends.get", getFriendsParams);
			}

			HttpRequest request = new HttpRequest ();
			request.Url = method;
			StartWebRequest (request, (HttpResponse httpReponse) => {
				OnGetFriendsFinished (httpReponse, isInApp, callback);
			});
		}

		/// <summary>
		/// Signs with the current _accessToken, so it must be set first. RefreshToken and
		/// OnTokenRequestFinished assign it before calling here, and OnGetUserProfileFinished
		/// caches the profile.
		/// </summary>
		public override void GetUserProfile (GetProfileOptions options, System.Action<ProfileResponse> callback)
		{
			Dictionary<string, string> getCurrentUserParams = new Dictionary<string, string> ();
			getCurrentUserParams.Add ("application_key", _publicKey);
			getCurrentUserParams.Add ("access_token", _accessToken);
			string getCurrentUrlRequset = PrepareRequset ("users.getCurrentUser", getCurrentUserParams);
			
			HttpRequest request = new HttpRequest ();
			request.Url = getCurrentUrlRequset;
			
			StartWebRequest (request, (HttpResponse httpResponse) => {
				OnGetUserProfileFinished (httpResponse, callback);
			});
		}

		/// <summary>
		/// An empty web view result gives a response with Code unset. Otherwise the URL is
		/// unescaped and the redirect prefix is removed. For example,
		/// "&lt;redirect&gt;?result=%7B%22type%22%3A%22success%22%7D" becomes {"type":"success"},
		/// which yields code 10.
		/// </summary>
		private void OnPostWallWebViewFinished (string data, System.Action<BaseResponse> callback)
		{
			var response = new BaseResponse ();

			if (string.IsNullOrEmpty (data)) {
				callback.Invoke (response);
				return;
			}

			string removeUri = REDIRECT + "?result=";
			string result = WWW.UnEscapeURL (data).Replace (removeUri, string.Empty);
			var okResponse = new MediapostWebViewResponse ();
			okResponse.ReadFromJsonString (result);
			if (okResponse.type == "success") {
				response.Code = 10;
			}

			callback.Invoke (response);
		}

		/// <summary>
		/// Maps an HTTP outcome to 10, -12 or -11, with the body or error as text. The body is
		/// logged before the switch in every case.
		/// </summary>
		private void OnPostWallRequestFinished (HttpResponse httpResponse, System.Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse ();
			Log.Info (httpResponse.www.text);
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				response.Code = 10;
				response.Text = httpResponse.www.text;
				break;
			case HttpResponseType.Timeout:
				response.Code = -12;
				response.Text = "Timeout";
				break;
			case HttpResponseType.Error:
				response.Code = -11;
				response.Text = httpResponse.www.error;
				break;
			}			

			callback.Invoke (response);
		}

		private void OnGetFriendsFinished (HttpResponse httpResponse, bool inApp, System.Action<FriendsListResponse> callback)
		{
			FriendsListResponse response = new FriendsListResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				string uidsJson = string.Empty;
				// The getAppUsers reply is parsed as it is. The friends.get reply text is wrapped
				// as the value of "uids", so ["1","2"] becomes {"uids":["1","2"]} and the same
				// reader handles both.
				if (inApp) {
					uidsJson = httpResponse.www.text;
				} else {
					StringBuilder forJsonBuilder = new StringBuilder ();
					forJsonBuilder.Append ("{");
					forJsonBuilder.AppendFormat ("\"uids\":{0}", httpResponse.www.text);
					forJsonBuilder.Append ("}");
					uidsJson = forJsonBuilder.ToString ();
				}				

				OKAppFriendsList friends = new OKAppFriendsList ();
				friends.ReadFromJson (new JSON (uidsJson));
				// A response with no "uids" array, such as an error object, is reported as an error.
				if (friends.uids == null) {
					response.Code = -11;
					response.Text = httpResponse.www.text;
					break;
				}
				if (friends.uids.Length > 0) {
					string[] uids = friends.uids;
					string uidsForProfiles = string.Empty;

					// With more than 100 uids, a window of 100 consecutive uids is taken.
					// Random.Range with ints excludes its maximum, so finishIndex falls between
					// 100 and Length-1. For example, with 250 uids and finishIndex 180, uids 80 to
					// 179 are requested.
					int startIndex = 0;
					int finishIndex = uids.Length;
					if (uids.Length > 100) {
						finishIndex = UnityEngine.Random.Range (100, uids.Length);
						startIndex = finishIndex - 100;
					}
	
					for (int i = startIndex; i < finishIndex; i++) {
						uidsForProfiles += uids [i] + ",";
					}

					Dictionary<string, string> getProfilesParams = new Dictionary<string, string> ();
					getProfilesParams.Add ("access_token", _accessToken);
					getProfilesParams.Add ("application_key", _publicKey);
					getProfilesParams.Add ("fields", PROFILE_FORMAT);
					getProfilesParams.Add ("uids", uidsForProfiles.Trim (','));
					getProfilesParams.Add ("format", "JSON");

					string method = PrepareRequset ("users.getInfo", getProfilesParams);

					HttpRequest request = new HttpRequest ();
					request.Url = method;

					StartWebRequest (request, (HttpResponse httpResponseGetProfiles) => {
						OnGetFriendsProfilesFinished (httpResponseGetProfiles, callback);
					});
				} else {
					response.Code = 10;
					response.Text = "no friends";
					List<SocialProfile> list = new List<SocialProfile> ();
					response.FriendsList = list;
					callback.Invoke (response);
				}
				// Returns here because the callback is invoked by the profile request or by the
				// empty-list branch above, not by the shared call at the end.
				return;
			case HttpResponseType.Error:
				response.Code = -11;
				response.Text = httpResponse.www.error;
				break;
			case HttpResponseType.Timeout:
				response.Code = -12;
				response.Text = "Timeout";
				break;
			}

			callback.Invoke (response);
		}

		/// <summary>
		/// A success reply that is an object with error_code is reported as -11 with the raw text.
		/// Otherwise the reply is wrapped as {"profiles": ...} for OKUserInfoRoot, and each profile
		/// is cast to SocialProfile in reply order.
		/// </summary>
		private void OnGetFriendsProfilesFinished (HttpResponse httpResponse, System.Action<FriendsListResponse> callback)
		{
			FriendsListResponse response = new FriendsListResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				JSON json = new JSON (httpResponse.www.text);
				if (json.fields.ContainsKey ("error_code")) {
					response.Code = -11;
					response.Text = httpResponse.www.text;
					callback.Invoke (response);
					return;
				}

				response.Code = 10;
				StringBuilder forJsonBuilder = new StringBuilder ();
				forJsonBuilder.Append ("{");
				forJsonBuilder.AppendFormat ("\"profiles\":{0}", httpResponse.www.text);
				forJsonBuilder.Append ("}");
				
				string forJson = forJsonBuilder.ToString ();
				OKUserInfoRoot info = new OKUserInfoRoot ();
				Log.Info (forJson);
				info.ReadFromJson (new JSON (forJson));
				List<SocialProfile> friendsList = new List<SocialProfile> ();
				foreach (var p in info.profiles) {
					friendsList.Add ((SocialProfile)p);
				}
				response.FriendsList = friendsList;

				break;
			case HttpResponseType.Timeout:
				response.Code = -12;
				response.Text = "Timeout";
				break;
			case HttpResponseType.Error:
				response.Code = -11;
				response.Text = httpResponse.www.error;
				break;
			}
			callback.Invoke (response);
		}

		/// <summary>
		/// On an HTTP success whose text contains "error" anywhere (a plain substring test),
		/// control passes to RefreshToken. That method invokes the callback itself, so this method
		/// returns early. If the profile's uid differs from id, the callback still runs, but with
		/// Code unset.
		/// </summary>
		private void OnCheckTokenRequestFinished (HttpResponse httpResponse, string id, System.Action<BaseResponse> callback)
		{
			BaseResponse response = new BaseResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				bool isContainsError = httpResponse.www.text.Contains ("error");
				if (isContainsError) {
					RefreshToken (callback);
					return;
				} else {
					OKSocialProfle profile = new OKSocialProfle ();
					profile.ReadFromJson (new JSON (httpResponse.www.text));
					if (profile.uid == id) {
						response.Code = 10;
						response.Text = httpResponse.www.text;
						_userProfile = (SocialProfile)profile;
					}
				} 
				break;
			case HttpResponseType.Error:
				response.Code = -11;
				response.Text = httpResponse.www.error;
				break;
			case HttpResponseType.Timeout:
				response.Code = -12;
				response.Text = "Timeout";
				break;
			}

			callback.Invoke (response);
		}

		/// <summary>
		/// Posts a refresh_token grant with the app id and secret. On success it stores the new
		/// access token and saves the session with the existing refresh token and user ID. It then
		/// fetches the profile to confirm the token before reporting, so callers learn of a token
		/// that cannot read the profile.
		/// </summary>
		private void RefreshToken (System.Action<BaseResponse> callback)
		{
			WWWForm form = new WWWForm ();
			form.AddField ("refresh_token", _refreshToken);
			form.AddField ("grant_type", "refresh_token");
			form.AddField ("client_id", _appId);
			form.AddField ("client_secret", _appKey);

			HttpRequest request = new HttpRequest ();
			request.Url = OK_TOKEN_URL;
			request.Form = form;

			StartWebRequest (request, (HttpResponse httpResponse) => {
				BaseResponse result = new BaseResponse ();
				switch (httpResponse.Type) {
				case HttpResponseType.Success:
					result = new OKRefreshTokenResponse ();
					result.Code = 10;
					result.Text = httpResponse.www.text;

					OKTokenResponce responce = new OKTokenResponce ();
					responce.ReadFromJson (new JSON (httpResponse.www.text));
					// A success reply without access_token is reported as -11, with the reply text
					// kept in result.Text.
					if (string.IsNullOrEmpty (responce.access_token)) {
						result.Code = -11;
						callback.Invoke (result);
						break;
					}

					_accessToken = responce.access_token;

					OKLoginData data = new OKLoginData ();
					data.access_token = _accessToken;
					data.refresh_token = _refreshToken;
					data.user_id = _userID;
					SaveLoginData (data);

					(result as OKRefreshTokenResponse).AccessToken = responce.access_token;
					GetUserProfile (new GetProfileOptions (), (ProfileResponse profileResponse) => {
						if (profileResponse.Code == 10) {
							callback.Invoke (result);
						} else {
							// The result keeps the refreshed token but takes the profile's failure
							// code, which Login then handles as it would a CheckToken failure.
							result.Code = profileResponse.Code;
							callback.Invoke (result);
						}
					});

					break;
				case HttpResponseType.Error:
					result.Code = -11;
					result.Text = httpResponse.www.error;
					callback.Invoke (result);	
					break;
				case HttpResponseType.Timeout:
					result.Code = -12;
					result.Text = "Timeout";
					callback.Invoke (result);
					break;
				// Any other response type gives a plain BaseResponse with Code unset.
				default :
					callback.Invoke (result);	
					break;
				}
			});
		}

		/// <summary>
		/// A success reply that carries error_code is reported as -11 with its raw text. Otherwise
		/// the parsed profile is returned and cached in _userProfile for later use.
		/// </summary>
		private void OnGetUserProfileFinished (HttpResponse httpResponse, System.Action<ProfileResponse> callback)
		{
			ProfileResponse profileResponse = new ProfileResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				JSON profileJson = new JSON (httpResponse.www.text);
				if (profileJson.fields.ContainsKey ("error_code")) {
					profileResponse.Code = -11;
					profileResponse.Text = httpResponse.www.text;
					break;
				}
				profileResponse.Code = 10;
				profileResponse.Text = httpResponse.www.text;
				OKSocialProfle profile = new OKSocialProfle ();
				profile.ReadFromJson (profileJson);
				profileResponse.Profile = (SocialProfile)profile;
				_userProfile = profileResponse.Profile;
				break;
			case HttpResponseType.Timeout:
				profileResponse.Code = -12;
				profileResponse.Text = "Timeout";
				break;
			case HttpResponseType.Error:
				profileResponse.Code = -11;
				profileResponse.Text = httpResponse.www.error;
				break;
			}
			callback.Invoke (profileResponse);
		}

		/// <summary>
		/// Opens the authorization page asking for an authorization code. The web view's final URL
		/// goes to GetTokenCallback.
		/// </summary>
		private void DefaultLogin (System.Action<LoginResponse> callback)
		{
			StringBuilder ssb = new StringBuilder (OK_LOGIN);
			ssb.AppendFormat ("?client_id={0}", _appId);
			ssb.AppendFormat ("&redirect_uri={0}", REDIRECT);
			ssb.AppendFormat ("&scope={0}", _scope);
			ssb.Append ("&response_type=code&layout=m");

			CreateWebView (ssb.ToString (), SocialNetworkType.OK, x => GetTokenCallback (x, callback));
		}

		/// <summary>
		/// Finds the code by splitting on '#', '&amp;' and '?' and then on '='. For example,
		/// "&lt;redirect&gt;?code=abc&amp;x=1" yields "code=abc" and then "abc". An empty result
		/// reports -13. When no code is found, the reply has the text "Cannot find code" and Code
		/// unset. Otherwise the code is exchanged for tokens, sending the same redirect_uri.
		/// </summary>
		private void GetTokenCallback (string webViewResult, System.Action<LoginResponse> callback)
		{
			string code = string.Empty;
			char[] divPare = new char[3]{ '#', '&', '?' };
			char[] divItem = new char[1]{ '=' };

			if (string.IsNullOrEmpty (webViewResult)) {
				LoginResponse loginResponse = new LoginResponse ();
				loginResponse.Code = -13;
				callback (loginResponse);
				return;
			}

			string[] pares = webViewResult.Split (divPare);
			foreach (string s in pares) {
				string[] items = s.Split (divItem);
				// Only a piece with exactly one '=' counts, so a value that itself contains '=' is
				// skipped.
				if (items.Length == 2 && items [0] == "code") {
					code = items [1];
					break;
				}
			}

			if (string.IsNullOrEmpty (code)) {
				LoginResponse wr = new LoginResponse ();
				wr.Text = "Cannot find code";
				callback (wr);
				return;
			}

			WWWForm form = new WWWForm ();
			form.AddField ("code", code);
			form.AddField ("redirect_uri", REDIRECT);
			form.AddField ("grant_type", "authorization_code");
			form.AddField ("client_id", _appId);
			form.AddField ("client_secret", _appKey);

			HttpRequest request = new HttpRequest ();
			request.Url = OK_TOKEN_URL;
			request.Form = form;

			StartWebRequest (request, (HttpResponse httpResponse) => {
				OnTokenRequestFinished (httpResponse, callback);
			});
		}

		/// <summary>
		/// Both tokens are stored before GetUserProfile, because that request signs with
		/// _accessToken. Login then finishes in OnGetTokenProfileFinished rather than here.
		/// </summary>
		private void OnTokenRequestFinished (HttpResponse httpResponse, Action<LoginResponse> callback)
		{
			LoginResponse response = new LoginResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				OKTokenResponce tokenResponse = new OKTokenResponce ();
				tokenResponse.ReadFromJson (new JSON (httpResponse.www.text));
				_accessToken = tokenResponse.access_token;
				_refreshToken = tokenResponse.refresh_token;
				
				GetUserProfile (new GetProfileOptions (), (ProfileResponse profileResponse) => {
					OnGetTokenProfileFinished (profileResponse, callback);
				});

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

			callback.Invoke (response);
		}

		/// <summary>
		/// Copies the profile request's code and text. Only on code 10 does it save the session,
		/// set _userID from the profile's Uid and mark the adapter as logged in.
		/// </summary>
		private void OnGetTokenProfileFinished (ProfileResponse profileResponse, Action<LoginResponse> callback)
		{
			LoginResponse response = new LoginResponse ();
			response.Code = profileResponse.Code;
			response.Text = profileResponse.Text;
			

				
			if (profileResponse.Code == 10) {
				OKLoginData data = new OKLoginData ();
				data.access_token = _accessToken;
				data.refresh_token = _refreshToken;
				data.user_id = profileResponse.Profile.Uid;
					
				_userID = profileResponse.Profile.Uid;
				response.UserId = _userID;
				response.Type = SocialNetworkType.OK;
				SaveLoginData (data);
				IsLogined = true;
			}
			
			
			
			callback.Invoke (response);
		}

		/// <summary>
		/// Passes the session JSON through Encrypt before storing it. LoadLoginData applies Decrypt
		/// to the stored value, so the two must stay matched.
		/// </summary>
		private void SaveLoginData (OKLoginData data)
		{
			var loginDataJson = data.ToJsonString ();
			PlayerPrefs.SetString (OK_KEY, Encrypt (loginDataJson));
		}

		/// <summary>
		/// Returns null when the key is absent or decrypts to an empty string. Login then goes to
		/// DefaultLogin.
		/// </summary>
		private OKLoginData LoadLoginData ()
		{
			if (PlayerPrefs.HasKey (OK_KEY)) {
				var founded = Decrypt (PlayerPrefs.GetString (OK_KEY));
				if (!string.IsNullOrEmpty (founded)) {
					OKLoginData okLogin = new OKLoginData ();
					okLogin.ReadFromJson (new JSON (founded));
					return okLogin;
				} else {
					return null;
				}
				
			} else {
				return null;
			}
		}

		public override void ClearLoginData ()
		{
			PlayerPrefs.DeleteKey (OK_KEY);
		}

		/// <summary>
		/// Copies args and adds "method", then signs every pair except access_token. The pairs are
		/// formatted as "key=value", sorted and concatenated. The signature is sig = md5(sorted +
		/// md5(access_token + secret)). For example, {application_key=K, access_token=T} with
		/// users.getCurrentUser signs "application_key=Kmethod=users.getCurrentUser" followed by
		/// md5(T + secret). args must contain "access_token" and must not contain "method", or a
		/// dictionary exception is thrown.
		/// </summary>
		private string PrepareRequset (string methodName, Dictionary<string, string> args)
		{
			//clone dictionary
			Dictionary<string, string> dictForSort = new Dictionary<string, string> (args.Count + 1);
			foreach (KeyValuePair<string, string> kvp in args) {
				dictForSort.Add (kvp.Key, kvp.Value);
			}
			//and add additional method name param
			dictForSort.Add ("method", methodName);
			// A separate copy, so dropping access_token from the signed set still leaves it in the
			// URL.
			Dictionary<string, string> dictForMD5 = new Dictionary<string, string> (dictForSort);
			dictForMD5.Remove ("access_token");

			string[] dictElements = new string[dictForMD5.Count];
			List<string> keysForSort = new List<string> (dictForMD5.Keys);
			for (int i = 0; i < dictElements.Length; i++) {	
				dictElements [i] = string.Format ("{0}={1}", keysForSort [i], dictForMD5 [keysForSort [i]]);
			}

			for (int i = 0; i < dictElements.Length; i++) {	
				Log.Info (dictElements [i]);
			}

			// Sorting fixes the order of the signed string regardless of dictionary enumeration
			// order.
			Array.Sort<string> (dictElements);

			for (int i = 0; i < dictElements.Length; i++) {	
				Log.Info (dictElements [i]);
			}

			StringBuilder forMD5Builder = new StringBuilder ();
			foreach (string s in dictElements) {
				forMD5Builder.Append (s);
				
			}

			StringBuilder builder = new StringBuilder ();
			builder.Append (OK_API);

			// The URL lists parameters in dictForSort's enumeration order with values unescaped,
			// followed by the signature.
			foreach (KeyValuePair<string, string> kvp in dictForSort) {
				builder.AppendFormat ("{0}={1}&", kvp.Key, kvp.Value);		
			}

			Log.Info (forMD5Builder.ToString ());

			string sig = CalcMD5 (forMD5Builder + CalcMD5 (args ["access_token"] + _appKey));
			builder.AppendFormat ("sig={0}", sig);
			return builder.ToString ();
		}

		/// <summary>
		/// Hashes the UTF-8 bytes of input and returns the 16-byte MD5 as 32 lowercase hex
		/// characters, the form PrepareRequset and PostWall send as signatures.
		/// </summary>
		private string CalcMD5 (string input)
		{
			// Use input string to calculate MD5 hash
			MD5 md5 = MD5.Create ();
			byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes (input);
			byte[] hash = md5.ComputeHash (inputBytes);

			// Convert the byte array to hexadecimal string
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < hash.Length; i++) {
				sb.Append (hash [i].ToString ("x2"));
			}
			return sb.ToString ();
		}
	}
}
