/*
 * Legacy social contract that bundles login and logout, server sync, friend lists and profiles,
 * friends' best scores, wall posts, invites, app requests and post messages. Several void
 * operations have a like-named event whose arguments repeat their data type, such as Invite with
 * OnInviteFinished and SendAppRequest with OnAppRequestFinished.
 */
using Scripts.Scenes.Match3.Data;
using System;
using System.Collections.Generic;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using PostMessages;
using Data;
using SelmeTo.BestScores.Data;
using Windows_Legacy.Authorization;

namespace Social_Legacy
{
	public interface ISocialController
	{
		/// <summary>
		/// Requests and Responses share one shape: each PostMessageContentId maps to a list of
		/// strings.
		/// </summary>
		Dictionary<PostMessageContentId, List<string>> Requests{ get; }
		Dictionary<PostMessageContentId, List<string>> Responses{ get; }
		/// <summary>
		/// A plain list of strings, separate from the two dictionaries above.
		/// </summary>
		List<string> AlreadyRequestedLives{ get; }
		SocialData SocialData{ get; }

		/// <summary>
		/// Ten events follow, and six of them carry a bool next to the data they concern.
		/// </summary>
		event Action<InviteData, PostMessageContentId, bool, bool> OnMessageAccepted;
		event Action<BestScoresData> OnGetFriendsBestScore;
		event Action<bool> OnServerSyncFinished;
		event Action<bool, PostWallData> OnPostFinished;
		event Action<bool, InviteData> OnInviteFinished;
		event Action<LoginResponse> OnLoginFinished;
		event Action OnLogoutFinished;
		event Action OnLoginStarted;
		event Action<InviteData, PostMessageContentId, bool> OnSendMessageWithAppRequestFinished;
		event Action<bool, InviteData> OnAppRequestFinished;

		/// <summary>
		/// Takes a bool completion callback, the AuthWindowCallReason for the auth window, and an
		/// optional no-internet callback that defaults to null.
		/// </summary>
		void CheckAuthAndLoginIfOffline(Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason, Action noInternetCallback = null);
		void Logout(Action callback = null);
		/// <summary>
		/// sync defaults to false. The result arrives through the LoginResponse callback, and
		/// OnLoginFinished also carries a LoginResponse.
		/// </summary>
		void Login(SocialNetworkId networkId, Action<LoginResponse> callback, bool sync = false);
		bool NeverLoginedBefore();
		bool WasLoginedBefore();
		/// <summary>
		/// Two getters return the current SocialProfile, one of them named Cashed.
		/// </summary>
		SocialProfile GetCurrentCashedSocialProfile();
		SocialNetworkId GetCurrentType();
		SocialProfile GetCurrentSocialProfile();
		bool IsLogined();
		/// <summary>
		/// Best scores are keyed by season and level index. This getter returns a BestScoresData
		/// from the cache, while the void request below returns nothing, leaving
		/// OnGetFriendsBestScore as the other member that carries one.
		/// </summary>
		BestScoresData GetFriendsBestScoreCache(int seasonIndex, int levelIndex);
		void GetFriendsBestScore(int seasonIndex, int levelIndex);
		SocialProfile GetFriendSocialProfile(string uid);
		void AcceptPost (InviteData data, PostMessageContentId contentId, bool success);
		void StartSyncWithLogin ();
		void StartSyncWithoutLogin ();
		bool IsSyncStarted ();
		void PostWallNoCallback (PostWallData data);
		List<SocialProfile> GetAppFriends();
		List<SocialProfile> GetInvitableFriends();
		void Invite (InviteData invite);
		bool IsAppFriendsReceived();
		bool IsInvFriendsReceived();
		/// <summary>
		/// Post messages go out either with an app request, built from InviteData, or without one,
		/// addressed to a list of uid strings.
		/// </summary>
		void SendPostMessageWithAppRequest (InviteData data, PostMessageContentId contentId);
		void PostWall(PostWallData post, Action<Response> callback);
		/// <summary>
		/// Both counters return int: the total number of messages, and the number of message types
		/// that are not empty.
		/// </summary>
		int GetTotalMessagesCount ();
		SocialProfile GetAppFriendSocialProfileFromCache(string uid);
		int GetTotalNotEmptyMessagesTypes ();
		void SendAppRequest(InviteData data);
		void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageContentId contentId);
		/// <summary>
		/// Returns a List&lt;SocialProfile&gt;, as GetAppFriends and GetInvitableFriends above also
		/// do.
		/// </summary>
		List<SocialProfile> GetCachedAppFrirends();
	}
}
