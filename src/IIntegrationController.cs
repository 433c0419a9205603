/*
 * Social network adapter: login, wall posts, invites, app requests, logout and the profile and
 * friend queries report through typed callbacks, while GetAuthData, the parameterless
 * GetUserProfile and IsLogined answer synchronously.
 */
using System;
using Facebook.Unity;

public interface IIntegrationController
{
	LoginResponse GetAuthData();

	void Login(LoginOptions options, Action<LoginResponse> callback);

	SocialProfile GetUserProfile();

	bool IsLogined();

	void WallPost(PostWallData post, Action<BaseResponse> callback);

	void InviteFriends(InviteData invite, Action<BaseResponse> callback);

	void SendAppRequest(InviteData data, Action<BaseResponse> callback);

	/// <summary>
	/// Overloads the parameterless GetUserProfile: this form takes options and answers through a
	/// callback.
	/// </summary>
	void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback);

	void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback);

	void Logout(Action<BaseResponse> callback, SocialNetworkType type);

	VKMobileAdapter GetVkModileAdapter();
}
