/*
 * Declares a bridge to one social network: login, profile, friends, wall posts, invites and app
 * requests, with each asynchronous call reporting through a typed response callback.
 * GetUserProfile also has a synchronous form that takes no parameters.
 */
using System;

namespace Social.Integration
{
	public interface IIntegrationController
	{
		LoginResponse GetAuthData   ();

		void Login(LoginOptions options, Action<LoginResponse> callback);

		SocialProfile GetUserProfile ();

		bool IsLogined ();

		void WallPost   (PostWallData post, Action<BaseResponse> callback);

		void InviteFriends (InviteData invite, Action<BaseResponse> callback);

		void SendAppRequest (InviteData data, Action<BaseResponse> callback);

		void GetUserProfile (GetProfileOptions options, Action<ProfileResponse> callback);

		void GetFriends  (GetFriendsOptions options, Action<FriendsListResponse> callback);

		/// <summary>
		/// Unlike ISocialController.Logout, the callback comes first here and the network type is
		/// required.
		/// </summary>
		void Logout(Action<BaseResponse> callback, SocialNetworkType type);

		VKMobileAdapter GetVkModileAdapter ();
	}

	public enum SocialNetworkRequset
	{
		Login,
		WallPost,
		InviteToApp
	}
}
