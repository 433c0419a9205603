/*
 * Declares the social network contract: login and logout with callbacks, cached and live profile
 * lookups, friend lists, invites, wall posts, app requests and message exchange, plus events that
 * report finished operations. Requests and Responses group string lists by PostMessageType.
 * Several operations come in pairs: a void call, and an event or cached getter that carries the
 * data of the same type.
 */
using UnityEngine;
using System;
using Windows;
using Windows.Authorization;

namespace Social
{
	public interface ISocialController
	{
		/// <summary>
		/// The first three type arguments match the parameters of AcceptPost; the fourth bool has
		/// no counterpart there.
		/// </summary>
		event Action<InviteData, PostMessageType, bool, bool>       OnMessageAccepted;
		event Action<FriendsBestScore>                OnGetFriendsBestScore;
		event Action<bool>                            OnServerSyncFinished;
		event Action<bool, PostWallData>              OnPostFinished;
		event Action<bool, InviteData>                OnInviteFinished;
		event Action<LoginResponse>                   OnLoginFinished;
		event Action                                  OnLogoutFinished;
		event Action                                  OnLoginStarted;
		event Action<InviteData, PostMessageType, bool> OnSendMessageWithAppRequestFinished;
		event Action<bool, InviteData>                OnAppRequestFinished;
		event Action<PostMessageType, bool>           OnSendMessageWithoutAppRequestFinished;

		System.Collections.Generic.Dictionary<PostMessageType, System.Collections.Generic.List<string>> Requests         { get; }
		System.Collections.Generic.Dictionary<PostMessageType, System.Collections.Generic.List<string>> Responses        { get; }
		System.Collections.Generic.List<string>                                                         AlreadyRequestedLives { get; }

		/// <summary>
		/// Takes an Action&lt;bool&gt; for the outcome and an optional callback for the no-internet
		/// case; the AuthWindowCallReason is passed along with the request.
		/// </summary>
		void CheckAuthAndLoginIfOffline     (Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason,
		                                     Action noInternetCallback = null);
		void Logout                         (Action callback = null);
		void Login                          (SocialNetworkType type, Action<LoginResponse> callback = null, bool sync = false);
		bool NeverLoginedBefore             ();
		bool WasLoginedBefore               ();

		SocialProfile      GetCurrentCashedSocialProfile ();
		SocialNetworkType  GetCurrentType                ();
		SocialProfile      GetCurrentSocialProfile       ();

		bool                IsLogined                       ();

		/// <summary>
		/// Returns a FriendsBestScore directly, while GetFriendsBestScore below returns void; apart
		/// from this getter, only OnGetFriendsBestScore carries that type.
		/// </summary>
		FriendsBestScore    GetFriendsBestScoreCache        (int seasonIndex, int levelIndex);
		void                GetFriendsBestScore             (int seasonIndex, int levelIndex);
		SocialProfile       GetFriendSocialProfile          (string uid);

		void AcceptPost               (InviteData data, PostMessageType type, bool success);

		void   StartSync             ();
		bool   IsSyncStarted         ();

		void   PostWallNoCallback              (PostWallData data);

		System.Collections.Generic.List<SocialProfile> GetAppFriends       ();
		System.Collections.Generic.List<SocialProfile> GetInvitableFriends ();

		void   Invite                     (InviteData invite);

		bool   IsAppFriendsReceived       ();
		bool   IsInvFriendsReceived       ();

		void SendPostMessageWithAppRequest (InviteData data, PostMessageType type);

		/// <summary>
		/// Reports through a BaseResponse callback, whereas PostWallNoCallback takes no callback
		/// and OnPostFinished carries a bool with the PostWallData.
		/// </summary>
		void PostWall(PostWallData post,Action<BaseResponse> callback);
		int  GetTotalMessagesCount();

		SocialProfile GetAppFriendSocialProfileFromCache(string uid);

		int GetTotalNotEmptyMessagesTypes ();

		void SendAppRequest (InviteData data);

		void SendPostMessageWithoutAppRequest (System.Collections.Generic.List<string> uids,
		                                  PostMessageType type);

		System.Collections.Generic.List<SocialProfile> GetCachedAppFrirends();
	}

	/// <summary>
	/// None comes first, so an unset SocialNetworkType means no network.
	/// </summary>
	public enum SocialNetworkType
	{
		None,
		Facebook,
		VK,
		OK
	}

	public enum AdditionalPostDataType
	{
		AppTitle,
		AppText,
		ActionText,
		Text
	}
}
