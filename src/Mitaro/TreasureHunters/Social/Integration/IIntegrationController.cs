/*
 * Lower-level social calls: auth data, login and logout, profile and friends fetches, wall posts,
 * invites and app requests. Most calls take a typed response callback. GetUserProfile exists in
 * two forms: a parameterless getter and a fetch driven by options with a callback.
 */
using System;

namespace Mitaro.TreasureHunters.Social.Integration
{
    public interface IIntegrationController
    {
        LoginResponse GetAuthData();
        void Login (LoginOptions options, Action<LoginResponse> callback);
        SocialProfile GetUserProfile ();
        bool IsLogined();
        void WallPost (PostWallData post, Action<BaseResponse> callback);
        void InviteFriends (InviteData invite, Action<BaseResponse> callback);
		void SendAppRequest(InviteData data, Action<BaseResponse> callback);
		void GetUserProfile (GetProfileOptions options, Action<ProfileResponse> callback);
        void GetFriends (GetFriendsOptions options, Action<FriendsListResponse> callback);
        void Logout (Action<BaseResponse> callback, SocialNetworkType type);

		VKMobileAdapter GetVkModileAdapter ();
	}
}
