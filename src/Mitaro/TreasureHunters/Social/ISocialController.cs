/*
 * Social layer: login, logout and sync, friend lists and friends' best scores, wall posts,
 * invites, app requests, and message requests and responses grouped by PostMessageType.
 * GetFriendsBestScore returns nothing and takes the same season and level indices as
 * GetFriendsBestScoreCache. The OnGetFriendsBestScore event carries a FriendsBestScore.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Network;
using Mitaro.TreasureHunters.Social.Integration;
using Mitaro.TreasureHunters.Windows.Authorization;
using Mitaro.TreasureHunters.Windows.Friends;

namespace Mitaro.TreasureHunters.Social
{
    public interface ISocialController
    {
		/// <summary>
		/// These are events, so handlers are added with += and only the implementing class can
		/// raise them.
		/// </summary>
		event Action<InviteData, PostMessageType, bool, bool> OnMessageAccepted;
		event Action<FriendsBestScore> OnGetFriendsBestScore;
		event Action<bool> OnServerSyncFinished;
		event Action<bool, PostWallData> OnPostFinished;
		event Action<bool, InviteData> OnInviteFinished;
		event Action<LoginResponse> OnLoginFinished;
		event Action OnLogoutFinished;
		event Action OnLoginStarted;
		event Action<InviteData, PostMessageType, bool> OnSendMessageWithAppRequestFinished;
		event Action<bool, InviteData> OnAppRequestFinished;
		event Action<PostMessageType, bool> OnSendMessageWithoutAppRequestFinished;

		/// <summary>
		/// Both dictionaries map each PostMessageType to a list of strings. Only getters are
		/// declared, so callers cannot replace these collections through this interface.
		/// </summary>
		Dictionary<PostMessageType, List<string>> Requests { get; }
		Dictionary<PostMessageType, List<string>> Responses { get; }
		List<string> AlreadyRequestedLives { get; }
        /// <summary>
        /// Sends its bool outcome to checkingFinished and tags the call with an
        /// AuthWindowCallReason; noInternetCallback is optional and defaults to null.
        /// </summary>
        void CheckAuthAndLoginIfOffline(Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason, Action noInternetCallback = null);
        void Logout(Action callback = null);
        /// <summary>
        /// Takes a network type, a callback that receives a LoginResponse (the same type
        /// OnLoginFinished carries), and a sync flag that defaults to false.
        /// </summary>
        void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false);
        bool NeverLoginedBefore();
        bool WasLoginedBefore();
        SocialProfile GetCurrentCashedSocialProfile();
        SocialNetworkType GetCurrentType();
        SocialProfile GetCurrentSocialProfile();
        bool IsLogined();
		FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex);
		void GetFriendsBestScore(int seasonIndex, int levelIndex);
		SocialProfile GetFriendSocialProfile(string uid);
		void AcceptPost(InviteData data, PostMessageType type, bool success);
		void StartSync();
		bool IsSyncStarted();
		void PostWallNoCallback (PostWallData data);
		List<SocialProfile> GetAppFriends();
		List<SocialProfile> GetInvitableFriends();
		void Invite(InviteData invite);
        bool IsAppFriendsReceived();
        bool IsInvFriendsReceived();
		void SendPostMessageWithAppRequest(InviteData data, PostMessageType type);
		/// <summary>
		/// Sends its result to a BaseResponse callback, whereas PostWallNoCallback above takes no
		/// callback.
		/// </summary>
		void PostWall (PostWallData post, Action<BaseResponse> callback);
		int GetTotalMessagesCount ();
		SocialProfile GetAppFriendSocialProfileFromCache (string uid);
		int GetTotalNotEmptyMessagesTypes ();
		void SendAppRequest (InviteData data);
		void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageType type);
		List<SocialProfile> GetCachedAppFrirends ();
	}
}
