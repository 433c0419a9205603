/*
 * Single front for social network work. Auth data, the user profile and the login state are read
 * synchronously, while login, wall posts, invites, app requests, profile and friend queries, and
 * logout report through callbacks. GetUserProfile has both a synchronous no-argument overload and
 * a callback overload that takes options.
 */
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Adapters;
using System;

namespace SocialNetworks {
	public interface ISocialAdapterSelector {
		LoginResponse GetAuthData ();
		void Login (LoginOptions options, Action<LoginResponse> callback);
		SocialProfile GetUserProfile ();
		bool IsLogined ();
		void WallPost (PostWallData post, Action<Response> callback);
		void InviteFriends (InviteData invite, Action<Response> callback);
		void SendAppRequest (InviteData data, Action<Response> callback);
		void GetUserProfile (GetProfileOptions options, Action<ProfileResponse> callback);
		void GetFriends (Action<FriendsResponse> callback);
		void GetAppFriends (Action<FriendsResponse> callback);
		/// <summary>
		/// Logout is the only member here that takes a SocialNetworkId.
		/// </summary>
		void Logout (Action<Response> callback, SocialNetworkId networkId);
		VkAdapter GetVkAdapter ();
	}
}
