/*
 * Social API over one current network. Login and Logout take callbacks and also raise
 * OnLoginFinished and OnLogoutFinished. Invite, SendAppRequest, StartSync and the message senders
 * return void, so their outcomes can only arrive through the matching events. Requests and
 * Responses are lists keyed by PostMessageType, and several getters return cached profiles or
 * friend lists.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

public interface ISocialController
{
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

	Dictionary<PostMessageType, List<string>> Requests
	{
		get;
	}

	Dictionary<PostMessageType, List<string>> Responses
	{
		get;
	}

	List<string> AlreadyRequestedLives
	{
		get;
	}

	void Logout(Action callback = null);

	/// <summary>
	/// The callback is required, unlike Logout's optional one; sync defaults to false.
	/// </summary>
	void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false);

	bool NeverLoginedBefore();

	bool WasLoginedBefore();

	SocialProfile GetCurrentCashedSocialProfile();

	SocialNetworkType GetCurrentType();

	SocialProfile GetCurrentSocialProfile();

	bool IsLogined();

	/// <summary>
	/// Reads the cache only; GetFriendsBestScore below returns void, so fresh results can only
	/// arrive through OnGetFriendsBestScore.
	/// </summary>
	FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex);

	void GetFriendsBestScore(int seasonIndex, int levelIndex);

	SocialProfile GetFriendSocialProfile(string uid);

	void AcceptPost(InviteData data, PostMessageType type, bool success);

	void StartSync();

	bool IsSyncStarted();

	void PostWallNoCallback(PostWallData data);

	List<SocialProfile> GetAppFriends();

	List<SocialProfile> GetInvitableFriends();

	void Invite(InviteData invite);

	bool IsAppFriendsReceived();

	bool IsInvFriendsReceived();

	void SendPostMessageWithAppRequest(InviteData data, PostMessageType type);

	/// <summary>
	/// The one posting method with a callback; PostWallNoCallback leaves the outcome to the
	/// OnPostFinished event.
	/// </summary>
	void PostWall(PostWallData post, Action<BaseResponse> callback);

	int GetTotalMessagesCount();

	SocialProfile GetAppFriendSocialProfileFromCache(string uid);

	int GetTotalNotEmptyMessagesTypes();

	void SendAppRequest(InviteData data);

	void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageType type);

	List<SocialProfile> GetCachedAppFrirends();
}
