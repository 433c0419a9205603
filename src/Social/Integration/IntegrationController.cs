// The game's own code, written from its callers (SocialController, AvatarController, CrossPromoAnalyticsController)
// and the adapters beside it: nothing in the tree implemented IIntegrationController.
using System;
using Zenject;

namespace Social.Integration
{
	/// <summary>
	/// Holds at most one adapter, for the network of the last login, and forwards every call to it.
	/// </summary>
	public class IntegrationController : IIntegrationController, IDisposable
	{
		/// <summary>
		/// Seconds a network request of an adapter may run.
		/// </summary>
		private const float TIMEOUT = 15f;

		private readonly DiContainer _container;

		private BaseSocialAdapter _adapter;
		private SocialNetworkType _adapterType;

		public IntegrationController(DiContainer container)
		{
			_container = container;
		}

		public LoginResponse GetAuthData()
		{
			return _adapter != null ? _adapter.GetAuthData() : new LoginResponse();
		}

		/// <summary>
		/// A login for another network replaces the current adapter.
		/// </summary>
		public void Login(LoginOptions options, Action<LoginResponse> callback)
		{
			CreateAdapter(options.SocialNetwork);
			if (_adapter == null)
			{
				callback(new LoginResponse { Code = BaseResponse.UNKNOWN_ERROR, Text = "Unknown social network" });
				return;
			}
			_adapter.Login(callback);
		}

		public SocialProfile GetUserProfile()
		{
			return _adapter != null ? _adapter.GetUserProfile() : null;
		}

		public bool IsLogined()
		{
			return _adapter != null && _adapter.IsLogined;
		}

		public void WallPost(PostWallData post, Action<BaseResponse> callback)
		{
			if (_adapter == null)
			{
				callback(NotLogined<BaseResponse>());
				return;
			}
			_adapter.PostWall(post, callback);
		}

		public void InviteFriends(InviteData invite, Action<BaseResponse> callback)
		{
			if (_adapter == null)
			{
				callback(NotLogined<BaseResponse>());
				return;
			}
			_adapter.Invite(invite, callback);
		}

		public void SendAppRequest(InviteData data, Action<BaseResponse> callback)
		{
			if (_adapter == null)
			{
				callback(NotLogined<BaseResponse>());
				return;
			}
			_adapter.AppRequset(data, callback);
		}

		public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
		{
			if (_adapter == null)
			{
				callback(NotLogined<ProfileResponse>());
				return;
			}
			_adapter.GetUserProfile(options, callback);
		}

		public void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
		{
			if (_adapter == null)
			{
				callback(NotLogined<FriendsListResponse>());
				return;
			}
			_adapter.GetFriends(options, callback);
		}

		/// <summary>
		/// The adapter is dropped once the network confirms the logout, so later calls see no sign-in.
		/// </summary>
		public void Logout(Action<BaseResponse> callback, SocialNetworkType type)
		{
			if (_adapter == null)
			{
				CreateAdapter(type);
			}
			if (_adapter == null)
			{
				callback(NotLogined<BaseResponse>());
				return;
			}
			BaseSocialAdapter adapter = _adapter;
			adapter.Logout(result =>
			{
				adapter.ClearLoginData();
				adapter.Dispose();
				if (_adapter == adapter)
				{
					_adapter = null;
				}
				callback(result);
			});
		}

		public VKMobileAdapter GetVkModileAdapter()
		{
			CreateAdapter(SocialNetworkType.VK);
			return _adapter as VKMobileAdapter;
		}

		public void Dispose()
		{
			if (_adapter != null)
			{
				_adapter.Dispose();
			}
		}

		/// <summary>
		/// Keeps the adapter (and its session) when the network matches. The game's app ids for the networks are not
		/// part of the sources, so adapters start with empty app data.
		/// </summary>
		private void CreateAdapter(SocialNetworkType type)
		{
			if (_adapter != null && _adapterType == type)
			{
				return;
			}
			BaseSocialAdapter adapter;
			switch (type)
			{
				case SocialNetworkType.Facebook:
					adapter = _container.Instantiate<FacebookMobileAdapter>();
					break;
				case SocialNetworkType.VK:
					adapter = _container.Instantiate<VKMobileAdapter>();
					break;
				case SocialNetworkType.OK:
					adapter = _container.Instantiate<OKMobileAdapter>();
					break;
				default:
					return;
			}
			if (_adapter != null)
			{
				_adapter.Dispose();
			}
			adapter.Init(new SocialNetworkAppData { AppId = string.Empty, AppKey = string.Empty, LoginPermissions = string.Empty }, TIMEOUT);
			_adapter = adapter;
			_adapterType = type;
		}

		private static T NotLogined<T>() where T : BaseResponse, new()
		{
			return new T { Code = BaseResponse.UNKNOWN_ERROR, Text = "Not logged in" };
		}
	}
}
