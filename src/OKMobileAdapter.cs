/*
 * Connects the game to the social network: it logs in through an in-app web view using the OAuth
 * authorization-code flow, keeps the tokens and user id encrypted in PlayerPrefs, and calls the
 * REST API for the current user's profile and friends. Login first tries the stored session.
 * CheckToken asks for the current user, RefreshToken runs when that reply contains "error", and
 * DefaultLogin opens the web view when the check ends with code -11. PrepareRequset builds every
 * API URL and adds an MD5 signature. Wall posts go through a widget page in a web view, built from
 * the nested attachment classes. Results reach callers only through callbacks, with 10 set on
 * success and -12 on timeout.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using IntegrationData.HttpUtils;
using System.Security.Cryptography;
using JsonObject;

public class OKMobileAdapter : BaseSocialAdapter {

    /// <summary>
    /// PlayerPrefs key under which SaveLoginData writes the encrypted OKLoginData JSON,
    /// LoadLoginData reads it and ClearLoginData deletes it.
    /// </summary>
    private const string OK_KEY = "OK";

    private const string OK_LOGIN = "https://www.odnoklassniki.ru/oauth/authorize";
    private const string OK_TOKEN_URL = "https://api.odnoklassniki.ru/oauth/token.do";
    private const string OK_API = "https://api.odnoklassniki.ru/fb.do?";
	/// <summary>
	/// Sent as redirect_uri in the authorize URL and the code exchange, and as st.return for wall
	/// posts. OnPostWallWebViewFinished strips this same address plus "?result=" from the URL the
	/// web view returns.
	/// </summary>
	private const string REDIRECT = "http://redirect.example/OK/index.html";

	/// <summary>
	/// Field list passed to users.getInfo when friend profiles are loaded.
	/// </summary>
	private const string PROFILE_FORMAT = "uid,name,pic_1,first_name,last_name,gender,birthday";

	private const string PATTERN_TO_ARRAY = "{ \"{0}\": {1}}";

	/// <summary>
	/// Comes from the stored login data or from the token reply. RefreshToken sends it, and it is
	/// saved again together with each new access token.
	/// </summary>
	private string _refreshToken;
	/// <summary>
	/// Set in Init and sent as application_key on every API call, so Init must run before any
	/// request.
	/// </summary>
	private string _publicKey;


	public override LoginResponse GetAuthData ()
	{
		LoginResponse data = base.GetAuthData ();
		// Tags the base auth data with this network's type so callers can tell adapters apart.
		data.Type = SocialNetworkType.OK;
		return data;
	}

	public override void Init (SocialNetworkAppData data, float timeout)
	{
		base.Init (data, timeout);
		_publicKey = data.PublicKey;
	}

    public override void Login(Action<LoginResponse> callback)
    {
		// Null means nothing is stored or it decrypted to empty, so the full web-view login runs.
		// Otherwise the stored session is validated before use.
		OKLoginData data = LoadLoginData ();
		if (data == null) {
			DefaultLogin (callback);
		} else {
			_refreshToken = data.refresh_token;
			_userID = data.user_id;
			// The callback receives the CheckToken result. That result is an
			// OKRefreshTokenResponse when the token had to be refreshed along the way.
			CheckToken (data.access_token, data.user_id, result => {
				LoginResponse response = new LoginResponse ();
				response.IsTryRefreshSession = true;

				// -11 (failed check or failed refresh) restarts the interactive login. -12
				// (timeout) is passed through. Any other code yields a response with only
				// IsTryRefreshSession set.
				switch (result.Code) {
				case -11:
					DefaultLogin (callback);
					return;
				case 10:
					_accessToken = data.access_token;
					// A refresh replaced the stored access token, so the new one must be used
					// instead of the value loaded from PlayerPrefs.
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
				}
				// Reached for every code except -11, which returns early after starting
				// DefaultLogin.
				callback.Invoke (response);
			});


		}
   }

    public override void Logout(Action<BaseResponse> callback)
    {
		// Clears the in-memory session and the stored data first, so a later Login finds nothing
		// and goes to the web view.
		_accessToken = string.Empty;
		IsLogined = false;
		_userID = string.Empty;
		_refreshToken = string.Empty;
		ClearLoginData ();

		BaseResponse response = new BaseResponse ();
		response.Code = 10;
		// The success response is held back until the cookies are reset, so the web view cannot
		// silently reuse the old session on the next login.
		ResetCookes (() => {
			callback.Invoke(response);
		
		});
    }

	/// <summary>
	/// The query is built from the accessToken parameter.
	/// </summary>
	public override void CheckToken (string accessToken, string userId, Action<BaseResponse> callback)
	{
		// Uses the passed token rather than _accessToken, so a stored session can be tested before
		// it is adopted. OnCheckTokenRequestFinished then compares the returned uid with userId.
		Dictionary<string, string> query = new Dictionary<string, string> ();
		query.Add ("application_key", _publicKey);
		query.Add ("access_token", accessToken);

		string url = PrepareRequset ("users.getCurrentUser", query);
		HttpRequest request = new HttpRequest ();
		request.Url = url;
		StartWebRequest (request, httpResponse =>
			OnCheckTokenRequestFinished (httpResponse, userId, callback));

	}



    public override void PostWall(PostWallData post, Action<BaseResponse> callback)
    {
        string message = string.Empty;
        string link = string.Empty;
        string pictureLink = string.Empty;
        string caption = string.Empty;
		string actionText = string.Empty;

		// Fills message, link, picture and action text for this network. Only message and
		// pictureLink are used below, and the caption comes from AdditionalData when AppTitle is
		// present.
		post.GetData (SocialNetworkType.OK, out message, out link, out pictureLink, out actionText);

		if (post.AdditionalData.ContainsKey (AdditionalPostDataType.AppTitle)) {
			caption = post.AdditionalData [AdditionalPostDataType.AppTitle];
		}
		string TAPI_SIG = _appKey;

		MediaPostAttachment attachment = new MediaPostAttachment ();
		attachment.app.images [0].url = pictureLink;
		attachment.app.images [0].title = caption;
		attachment.app.images [0].mark = "mark";
		attachment.app.text = string.Empty;
		attachment.text.text = message;
		string attachmentJSON = attachment.ToJsonString ();
		string return_url = REDIRECT;
		// Widget signature: MD5 of the unescaped parameter pairs in name order, followed by the
		// app key. The attachment is signed as raw JSON, but the URL carries it escaped.
		string signature = CalcMD5 ("st.attachment=" + attachmentJSON +
			"st.return=" + return_url +
			TAPI_SIG);


		StringBuilder sb = new StringBuilder ();
		// Popup and silent modes are requested, and the finished page redirects to REDIRECT with
		// the outcome in a result parameter.
		sb.Append ("https://connect.ok.ru/dk?st.cmd=WidgetMediatopicPost");
		sb.AppendFormat ("&st.app={0}", _appId);
		sb.AppendFormat ("&st.attachment={0}", WWW.EscapeURL(attachmentJSON));
		sb.AppendFormat ("&st.return={0}", WWW.EscapeURL(return_url));
		sb.AppendFormat ("&st.popup={0}", "on");
		sb.AppendFormat ("&st.silent={0}", "on");
		sb.AppendFormat ("&st.signature={0}", signature);


        string url = sb.ToString();

		// The web view returns the URL it stopped at, and that URL is parsed by
		// OnPostWallWebViewFinished.
		CreateWebView (url, REDIRECT, SocialNetworkType.OK, result => 
			OnPostWallWebViewFinished (result, callback));
    }

    public override void Invite(InviteData invite, Action<BaseResponse> callback)
    {
        // Answers at once with no request. The response code stays at BaseResponse's default.
        callback.Invoke(new BaseResponse() { Text = "Not supported" });
    }

    public override void AppRequset(InviteData requestData, Action<BaseResponse> callback)
    {
		BaseResponse response = new BaseResponse ();
		response.Text = "Unsupported";
		callback.Invoke (response);
    }

	#region friends

	public override void GetFriends (GetFriendsOptions options, Action<FriendsListResponse> callback)
	{
		Dictionary<string, string> query = new Dictionary<string, string> ();
		query.Add ("access_token", _accessToken);
		query.Add ("application_key", _publicKey);

		string url = string.Empty;
		bool inApp = options.InApp;
		// friends.getAppUsers returns an object with a uids field, while friends.get returns a
		// bare array. OnGetFriendsFinished uses inApp to handle both shapes.
		if (inApp) {
			url = PrepareRequset ("friends.getAppUsers", query);		
		} else {
			url = PrepareRequset ("friends.get", query);
		}


		HttpRequest request = new HttpRequest ();
		request.Url = url;
		Debug.Log ("GetFriends inApp: " + inApp);
		StartWebRequest (request, httpReponse => 
			OnGetFriendsFinished (httpReponse, inApp, callback));
	}

	public override void GetUserProfile (GetProfileOptions options, Action<ProfileResponse> callback)
	{


		Dictionary<string, string> query = new Dictionary<string, string> ();
		query.Add ("application_key", _publicKey);
		query.Add ("access_token", _accessToken);
		string url = PrepareRequset ("users.getCurrentUser", query);

		HttpRequest request = new HttpRequest ();
		request.Url = url;
		StartWebRequest (request, httpResponse =>
			OnGetUserProfileFinished (httpResponse, callback));
	}

	#endregion

	#region on request finisheds

	void OnPostWallWebViewFinished(string data, Action<BaseResponse> callback)
	{
		BaseResponse response = new BaseResponse ();
		// An empty result (web view closed or failed) is reported with the default response code.
		if (string.IsNullOrEmpty (data)) {
			callback.Invoke (response);
			return;
		
		}

		string PREF = "http://redirect.example/OK/index.html?result=";

		// The result arrives URL-escaped after the redirect prefix. Unescaping and removing the
		// prefix leaves the JSON object whose type field tells the outcome.
		string js = WWW.UnEscapeURL (data).Replace (PREF, string.Empty);

		MediapostWebViewResponse resp = new MediapostWebViewResponse ();
		resp.ReadFromJsonString (js);
		// Only type "success" sets code 10. Any other type leaves the default code.
		if (resp.type == "success") {
			response.Code = 10;
		}



		callback.Invoke (response);




	}

	void OnPostWallRequestFinished (HttpResponse httpResponse, Action<BaseResponse> callback)
	{

		BaseResponse response = new BaseResponse ();
		Debug.Log (httpResponse.www.text);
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

	void OnGetFriendsFinished (HttpResponse httpResponse,  bool inApp, Action<FriendsListResponse> callback)
	{
		FriendsListResponse response = new FriendsListResponse ();
		switch (httpResponse.Type) {
		case HttpResponseType.Success:
			string json = string.Empty;
			// App users already arrive as {"uids":[...]}. The plain friends list is a bare array,
			// so it is wrapped into that shape for OKAppFriendsList.
			if (inApp) {
				json = httpResponse.www.text;		
			} else {

				StringBuilder sbak = new StringBuilder ();
				sbak.Append ("{");
				sbak.AppendFormat ("\"uids\":{0}", httpResponse.www.text);
				sbak.Append ("}");
				json = sbak.ToString ();
			}
			
			OKAppFriendsList af = new OKAppFriendsList ();
			af.ReadFromJson (new JSON (json));
			// Missing uids means the body was not a list, for example an API error object. The raw
			// body is returned as text with -11.
			if (af.uids == null) {
				response.Code = -11;
				response.Text = httpResponse.www.text;
				break;
			}

			if (af.uids.Length > 0) {
				string[] idsArray = af.uids;
				string ids = string.Empty;
				int begin = 0;
				int end = idsArray.Length;
				// At most 100 ids are sent, as a random window of 100 consecutive ids. With 250
				// friends Random.Range gives an end from 100 to 249, for example 180, and ids 80
				// to 179 are requested.
				if (idsArray.Length > 100) {
					end = UnityEngine.Random.Range(100, idsArray.Length);
					begin = end - 100;
				}
				for (int i = begin; i < end; i++) {
					ids += idsArray[i] + ",";
				}

				Dictionary<string, string> query2 = new Dictionary<string, string> ();
				query2.Add ("access_token", _accessToken);
				query2.Add ("application_key", _publicKey);
				query2.Add ("fields", PROFILE_FORMAT);
				// The loop leaves a trailing comma after the last id, and Trim removes it, so
				// "1,2,3," becomes "1,2,3".
				query2.Add ("uids", ids.Trim(new char[]{','}));
				query2.Add ("format", "JSON");

				string url = PrepareRequset ("users.getInfo", query2);

				HttpRequest request = new HttpRequest ();
				request.Url = url;

				// The callback is handed on to OnGetFriendsProfilesFinished and is not invoked
				// here in this branch.
				StartWebRequest (request, httpResponseGetProfiles =>
					OnGetFriendsProfilesFinished(httpResponseGetProfiles, callback));

			} else {
				// An empty friends list still counts as success, with an empty list rather than
				// null.
				response.Code = 10;
				response.Text = "no friends";
				response.FriendsList = new List<SocialProfile> ();
				callback.Invoke (response);
			}
			// Returns so the shared invoke below does not fire a second time. Both success
			// branches have already delivered or delegated the callback.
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

	void OnGetFriendsProfilesFinished (HttpResponse httpResponse, Action<FriendsListResponse> callback)
	{
		FriendsListResponse response = new FriendsListResponse ();
		switch (httpResponse.Type) {
		case HttpResponseType.Success:
			// API failures come back as a successful HTTP reply with an error_code field. They are
			// detected here before the body is treated as a profile array.
			JSON jsonError = new JSON (httpResponse.www.text);
			if (jsonError.fields.ContainsKey ("error_code")) {
				response.Code = -11;
				response.Text = httpResponse.www.text;
				callback.Invoke (response);
				return;
			}
			response.Code = 10;
			// users.getInfo returns a bare array, so it is wrapped as {"profiles":[...]} for
			// OKUserInfoRoot.
			StringBuilder sb = new StringBuilder ();
			sb.Append ("{");
			sb.AppendFormat ("\"profiles\":{0}", httpResponse.www.text);
			sb.Append ("}");
			string json = sb.ToString ();

			OKUserInfoRoot ufp = new OKUserInfoRoot ();
			Debug.Log (json);
			ufp.ReadFromJson (new JSON (json));
			List<SocialProfile> friends = new List<SocialProfile> ();

			foreach (OKSocialProfle p in ufp.profiles) {
				friends.Add (p as SocialProfile);
			}
			response.FriendsList = friends;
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

	void OnCheckTokenRequestFinished (HttpResponse httpResponse, string id, Action<BaseResponse> callback)
	{
		BaseResponse response = new BaseResponse ();
		switch (httpResponse.Type) {
		case HttpResponseType.Success:

			// Any occurrence of "error" in the body is treated as an expired token. The original
			// callback is passed to RefreshToken, which answers instead.
			if (httpResponse.www.text.Contains ("error")) {
				RefreshToken (callback);
				return;
			}

			OKSocialProfle ufp = new OKSocialProfle ();
			ufp.ReadFromJson (new JSON (httpResponse.www.text));

			// Code 10 is set only when the token belongs to the expected user. A different uid
			// leaves the default code, which Login does not treat as -11.
			if (ufp.uid == id) {

				response.Code = 10;
				response.Text = httpResponse.www.text;
				_userProfile = ufp;
			}
			callback.Invoke (response);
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

	void RefreshToken (Action<BaseResponse> callback)
	{
		// Exchanges the stored refresh token for a new access token at the token endpoint using a
		// POST form.
		WWWForm form = new WWWForm ();
		form.AddField ("refresh_token", _refreshToken);
		form.AddField ("grant_type", "refresh_token");
		form.AddField ("client_id", _appId);
		form.AddField ("client_secret", _appKey);
		HttpRequest request = new HttpRequest ();
		request.Url = OK_TOKEN_URL;
		request.Form = form;
		StartWebRequest (request, httpResponse => {
			BaseResponse response = new BaseResponse ();
			switch (httpResponse.Type) {
			case HttpResponseType.Success:
				// The response is created as OKRefreshTokenResponse, so Login can detect a refresh
				// and read AccessToken from it.
				response = new OKRefreshTokenResponse ();
				response.Code = 10;
				response.Text = httpResponse.www.text;
				OKTokenResponce responce = new OKTokenResponce ();
				responce.ReadFromJson (new JSON (httpResponse.www.text));
				// An empty access token in a successful reply becomes -11, which makes Login fall
				// back to the interactive login.
				if (string.IsNullOrEmpty (responce.access_token)) {
					response.Code = -11;
					callback.Invoke (response);
					break;
				}
				_accessToken = responce.access_token;

				// The new access token is persisted together with the unchanged refresh token and
				// user id, so the next launch starts from it.
				OKLoginData data = new OKLoginData ();
				data.access_token = _accessToken;
				data.refresh_token = _refreshToken;
				data.user_id = _userID;
				SaveLoginData (data);

				(response as OKRefreshTokenResponse).AccessToken = responce.access_token;
				// Loads the profile with the new token to fill _userProfile. The refresh result is
				// reported only after that, carrying the profile's code if it failed.
				GetUserProfile (new GetProfileOptions(), profileResponse => {
					if (profileResponse.Code == 10) {
						callback.Invoke (response);
					} else {
						response.Code = profileResponse.Code;
						callback.Invoke (response);
					}
				});
				break;
			case HttpResponseType.Error:
				response.Code = -11;
				response.Text = httpResponse.www.error;
				callback.Invoke (response);
				break;
			case HttpResponseType.Timeout:
				response.Code = -12;
				response.Text = "Timeout";
				callback.Invoke (response);
				break;
			default:
				callback.Invoke (response);
				break;
			
			}
		});
	}

	void OnGetUserProfileFinished (HttpResponse httpResponse, Action<ProfileResponse> callback)
	{
		ProfileResponse response = new ProfileResponse ();
		switch (httpResponse.Type) {
		case HttpResponseType.Success:
			// The API reports failures inside a successful HTTP reply, so error_code is checked
			// before the profile is parsed.
			if (new JSON (httpResponse.www.text).fields.ContainsKey ("error_code")) {
				response.Code = -11;
				response.Text = httpResponse.www.text;
				break;
			}
			response.Code = 10;
			response.Text = httpResponse.www.text;
			OKSocialProfle ufp = new OKSocialProfle ();
			ufp.ReadFromJson (new JSON (httpResponse.www.text));
			response.Profile = ufp;
			// Caches the profile in the base class. Login paths rely on this call to learn the
			// user id.
			_userProfile = response.Profile;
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

	#endregion

    private void DefaultLogin(Action<LoginResponse> callback)
    {
		// Authorization-code request in mobile layout. The web view returns the final redirect
		// URL, and GetTokenCallback extracts the code from it.
		StringBuilder sb = new StringBuilder (OK_LOGIN);
        sb.AppendFormat("?client_id={0}", _appId);
		sb.AppendFormat("&redirect_uri={0}", REDIRECT);
		sb.AppendFormat("&scope={0}", _scope);
		sb.Append("&response_type=code&layout=m");
		CreateWebView (sb.ToString (), SocialNetworkType.OK, (webViewResult) => 
			GetTokenCallback (webViewResult, callback));
    }

    private void GetTokenCallback(string webViewResult, Action<LoginResponse> callback)
    {
		string code = string.Empty;

		// The URL is split at '#', '&' and '?', and each part at '='. For
		// "...index.html?code=abc&x=1" the parts are "...index.html", "code=abc" and "x=1", so
		// code becomes "abc". A part whose value itself contains '=' has more than two pieces and
		// is skipped.
		char[] delimeter1 = new char[]{ '#', '&', '?' };
		char[] delimeter2 = new char[] { '=' };
		if (string.IsNullOrEmpty (webViewResult)) {
			LoginResponse response = new LoginResponse ();
			// -13 marks that the web view returned nothing, which keeps it apart from a returned
			// URL without a code.
			response.Code = -13;
			callback.Invoke (response);
			return;
		}
		string[] paramsParts = webViewResult.Split (delimeter1);
		foreach (string p in paramsParts) {
			string[] sp = p.Split (delimeter2);
			if (sp.Length == 2 && sp [0] == "code") {
				code = sp [1];
				break;
			}
		}

		if (string.IsNullOrEmpty (code)) {
			LoginResponse response = new LoginResponse ();
			response.Text = "Cannot find code";
			callback.Invoke (response);
			return;
		}

		// Exchanges the code for tokens. redirect_uri repeats the value used in the authorize URL.
		WWWForm form = new WWWForm ();
		form.AddField ("code", code);
		form.AddField ("redirect_uri", REDIRECT);
		form.AddField ("grant_type", "authorization_code");
		form.AddField ("client_id", _appId);
		form.AddField ("client_secret", _appKey);
		HttpRequest request = new HttpRequest ();
		request.Url = OK_TOKEN_URL;
		request.Form = form;
		StartWebRequest (request, (httpResponse) => 
			OnTokenRequestFinished (httpResponse, callback));
    }

    private void OnTokenRequestFinished(HttpResponse httpResponse, Action<LoginResponse> callback)
    {
		LoginResponse response = new LoginResponse ();
		switch (httpResponse.Type) {
		case HttpResponseType.Success:
			OKTokenResponce data = new OKTokenResponce ();
			data.ReadFromJson (new JSON (httpResponse.www.text));
			// The tokens are kept in fields only. They are saved after the profile request
			// succeeds, because the user id needed for storage comes from that profile.
			_accessToken = data.access_token;
			_refreshToken = data.refresh_token;
			GetUserProfile (new GetProfileOptions(), profileResponse => 
				OnGetTokenProfileFinished (profileResponse, callback));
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

	void OnGetTokenProfileFinished(ProfileResponse profileResponse, Action<LoginResponse> callback)
	{
		LoginResponse response = new LoginResponse ();
		response.Code = profileResponse.Code;
		response.Text = profileResponse.Text;

		// Only a successful profile load completes the login: the user id is set, everything is
		// stored, and IsLogined becomes true. A failure passes the profile code and text through.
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

	private void SaveLoginData(OKLoginData data)
	{
		string json = data.ToJsonString ();
		// Stored encrypted through the base class. LoadLoginData must use the matching Decrypt.
		PlayerPrefs.SetString (OK_KEY, Encrypt (json));
	}

	private OKLoginData LoadLoginData()
	{
		// Returns null both when nothing is stored and when decryption yields empty text, and
		// Login treats both as "no session".
		if (PlayerPrefs.HasKey (OK_KEY)) {
			string json = Decrypt (PlayerPrefs.GetString (OK_KEY));
			if (!string.IsNullOrEmpty (json)) {
				OKLoginData data = new OKLoginData ();
				data.ReadFromJson (new JSON (json));
				return data;
			} else {
				return null;
			}
		} else {
			return null;
		}
	}

	public override void ClearLoginData()
	{
		PlayerPrefs.DeleteKey (OK_KEY);
	}

	#region calculating md5 hash

	private string PrepareRequset(string methodName, Dictionary<string, string> args)
	{
		// Works on a copy with "method" added, so the caller's dictionary is not changed.
		Dictionary<string, string> innerArgs = new Dictionary<string, string> (args.Count + 1);
		foreach (var item in args) {
			innerArgs.Add (item.Key, item.Value);
		}
		innerArgs.Add ("method", methodName);

		Dictionary<string, string> forMd5 = new Dictionary<string, string> (innerArgs);
		// The signature covers every parameter except access_token, which is folded in separately
		// below.
		forMd5.Remove ("access_token");

		string[] md5Params = new string[forMd5.Count];
		List<string> keysList = new List<string> (forMd5.Keys);
		for (int i = 0; i < md5Params.Length; i++) {
			md5Params[i] = string.Format("{0}={1}", keysList[i], forMd5[keysList[i]]);
		}
		for (int i = 0; i < md5Params.Length; i++) {
			Debug.Log (md5Params [i]);
		}
		// Pairs are signed in sorted order. For application_key=K and method=users.getCurrentUser,
		// the signed text is "application_key=Kmethod=users.getCurrentUser".
		Array.Sort (md5Params);
		for (int i = 0; i < md5Params.Length; i++) {
			Debug.Log (md5Params [i]);
		}
		StringBuilder sbmd5 = new StringBuilder ();
		foreach (string p in md5Params) {
			sbmd5.Append (p);
		}

		StringBuilder sb = new StringBuilder ();
		sb.Append (OK_API);
		// The URL carries the parameters in dictionary order, access_token included. Only the
		// signature needs sorting.
		foreach (var a in innerArgs) {
			sb.AppendFormat ("{0}={1}&", a.Key, a.Value);
		}
		Debug.Log (OK_API + "method=" + methodName);
		Debug.Log (sbmd5.ToString());
		// sig = MD5(sorted pairs + MD5(access_token + app key)). Every caller must pass
		// "access_token" in args, or the dictionary lookup throws.
		string md5 = CalcMD5 (sbmd5 + CalcMD5 (args["access_token"] + _appKey));
		sb.AppendFormat ("sig={0}", md5);
		return sb.ToString ();
	}

	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two per byte.
	/// </summary>
	private string CalcMD5(string input)
	{
		MD5 md5 = MD5.Create ();
		byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes (input);
		byte[] hash = md5.ComputeHash (inputBytes);

		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < hash.Length; i++) {
			sb.Append (hash[i].ToString ("x2"));
		}
		return sb.ToString ();
	}

	#endregion

	private class OKInviteResponce
	{
		public int count;
	}
		
	
	public class OKTokenResponce
	{
		private const string ACCESS_TOKEN_KEY = "access_token";
		private const string REFRESH_TOKEN_KEY = "refresh_token";
		private const string TOKEN_TYPE_KEY = "user_id";

		public string access_token;
		public string token_type;
		public string refresh_token;
		/// <summary>
		/// Reads the JSON returned by the token endpoint. Callers use access_token and
		/// refresh_token from it.
		/// </summary>
		public void ReadFromJson(JSON jsonObject)
		{
			access_token = jsonObject.ToString (ACCESS_TOKEN_KEY);
			refresh_token = jsonObject.ToString (REFRESH_TOKEN_KEY);
			token_type = jsonObject.ToString (TOKEN_TYPE_KEY);
		}

		public string ToJsonString()
		{
			JSON root = new JSON ();
			root.fields.Add (ACCESS_TOKEN_KEY, access_token);
			root.fields.Add (REFRESH_TOKEN_KEY, refresh_token);
			root.fields.Add (TOKEN_TYPE_KEY, token_type);
			return root.serialized;
		}
	}

	/// <summary>
	/// Marks a CheckToken result produced by a refresh and carries the new token back to Login.
	/// </summary>
	private class OKRefreshTokenResponse : BaseResponse
	{
		public string AccessToken;
	}

	private class OKAppFriendsList
	{
		public const string UIDS_KEY = "uids";
		public string[] uids;

		/// <summary>
		/// Leaves uids null when the key is missing or not an array, and OnGetFriendsFinished
		/// checks for that.
		/// </summary>
		public void ReadFromJson(JSON jsonObject)
		{
			uids = jsonObject.ToArray<string> (UIDS_KEY);
		}
	}

	private class OKUserInfoRoot
	{
		public const string PROFILES_KEY = "profiles";
		public OKSocialProfle[] profiles;

		public void ReadFromJson(JSON jsonObject)
		{
			// Each array element is parsed into its own OKSocialProfle, in the same order as the
			// reply.
			JSON[] oksp = jsonObject.ToArray<JSON> (PROFILES_KEY);
			this.profiles = new OKSocialProfle[oksp.Length];
			for (int i = 0; i < this.profiles.Length; i++) {
				this.profiles[i] = new OKSocialProfle ();
				this.profiles[i].ReadFromJson (oksp [i]);

			}
		}
	}

	/// <summary>
	/// Session record kept between launches, written as JSON by SaveLoginData and read back by
	/// LoadLoginData.
	/// </summary>
	private class OKLoginData
	{
		private const string ACCESS_TOKEN_KEY = "access_token";
		private const string REFRESH_TOKEN_KEY = "refresh_token";
		private const string USER_ID_KEY = "user_id";

		public string access_token;
		public string refresh_token;
		public string user_id;

		public void ReadFromJson(JSON jsonObject)
		{
			access_token = jsonObject.ToString (ACCESS_TOKEN_KEY);
			refresh_token = jsonObject.ToString (REFRESH_TOKEN_KEY);
			user_id = jsonObject.ToString (USER_ID_KEY);
		}

		public string ToJsonString()
		{
			JSON root = new JSON ();
			root.fields.Add (ACCESS_TOKEN_KEY, access_token);
			root.fields.Add (REFRESH_TOKEN_KEY, refresh_token);
			root.fields.Add (USER_ID_KEY, user_id);
			return root.serialized;
		}
	}


	#region mediapost

	public class MediapostAttachmentImage
	{
		public string url;
		public string mark;
		public string title;

		public JSON ToJsonObject()
		{
			JSON jo = new JSON ();
			jo.fields.Add ("url", url);
			jo.fields.Add ("mark", mark);
			jo.fields.Add ("title", title);
			return jo;
		}
	}

	public class MediapostAttachmentAction
	{
		public string text;
		public string mark;

		public JSON ToJsonObject()
		{
			JSON jo = new JSON ();
			jo.fields.Add ("text", text);
			jo.fields.Add ("mark", mark);
			return jo;
		}
	}

	public class MediapostAttachmentText
	{
		public string type;
		public string text;
		public MediapostAttachmentText()
		{
			type = "text";
		}
		public JSON ToJsonObject()
		{
			JSON jo = new JSON ();
			jo.fields.Add ("type", type);
			jo.fields.Add ("text", text);
			return jo;
		}
	}

	public class MediapostAttachmentApp
	{
		public string type;
		public string text;

		public MediapostAttachmentImage[] images;
		public MediapostAttachmentAction[] actions;

		public MediapostAttachmentApp()
		{
			type = "app";
			text = "text";
			// One image and one action are created up front so PostWall can fill images[0] without
			// allocating.
			images = new MediapostAttachmentImage[1];
			images [0] = new MediapostAttachmentImage ();
			actions = new MediapostAttachmentAction[1];
			actions [0] = new MediapostAttachmentAction ();
		}

		public JSON ToJsonObject()
		{
			JSON jo = new JSON ();
			jo.fields.Add ("type", type);
			jo.fields.Add ("text", text);
			JSON[] jsonImages = new JSON[images.Length];
			for (int i = 0; i < jsonImages.Length; i++) {
				jsonImages[i] = images[i].ToJsonObject ();
			}
			JSON[] jsActions = new JSON[actions.Length];
			for (int i = 0; i < jsActions.Length; i++) {
				jsActions[i] = actions[i].ToJsonObject ();
			}
			jo.fields.Add ("images", jsonImages);
			return jo;
		}
	}

	public class MediaPostAttachment
	{
		public MediapostAttachmentApp app;
		public MediapostAttachmentText text;

		public MediaPostAttachment ()
		{
			app = new MediapostAttachmentApp ();
			text = new MediapostAttachmentText ();
		}

		public string ToJsonString()
		{
			JSON jo = new JSON ();
			// The media array always holds the text block first and the app block second.
			JSON[] media = new JSON[2];
			media [0] = text.ToJsonObject ();
			media [1] = app.ToJsonObject ();
			jo.fields.Add ("media", media);
			return jo.serialized;
		}
	}

	public class MediapostWebViewResponse
	{
		public string type;
		public MediapostWebViewResponse()
		{
		}

		/// <summary>
		/// Only the type field is read, and OnPostWallWebViewFinished compares it with "success".
		/// </summary>
		public void ReadFromJsonString(string json)
		{
			JSON jobject = new JSON (json);
			type = jobject.ToString ("type");
		}
	}

	#endregion

}
