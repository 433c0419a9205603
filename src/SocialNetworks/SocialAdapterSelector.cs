/*
 * Holds at most one social network adapter and forwards social operations to it. The factory
 * builds the adapter lazily, and it is reused while the requested network id matches. Login
 * replaces the adapter when the network differs, and Logout disposes it and drops it. When no
 * adapter exists, the forwarding methods answer through their callback with a shared not-logged-in
 * response.
 */
using System;
using SocialNetworks.Adapters;
using SocialNetworks.Adapters.SocialUtils;
using Configs;
using UnityEngine;
using Zenject;

namespace SocialNetworks
{
    /// <summary>
    /// Options passed to Login; only the network id is read.
    /// </summary>
    public class LoginOptions
    {
        public SocialNetworkId Social;
    }
    
    public class SocialAdapterSelector : ISocialAdapterSelector, IInitializable
    {
        private readonly SocialNetworksAdaptersFactory _socialNetworksAdaptersFactory;
        
        private SocialNetworkAdapter _adapter;
        /// <summary>
        /// Built in Initialize, not in the constructor. Until Initialize runs it is null, and the
        /// fallback branches would pass null to their callbacks.
        /// </summary>
        private Response _defaultNoLoginedResponse;

        public SocialAdapterSelector(SocialNetworksAdaptersFactory socialNetworksAdaptersFactory)
        {
            _socialNetworksAdaptersFactory = socialNetworksAdaptersFactory;
        }

        public void Initialize()
        {
            _defaultNoLoginedResponse = new Response
            {
                Code = 0,
                Text = "cannot do this because user are not logged in"
            };
        }

        /// <summary>
        /// Creates a Vk adapter only when none exists. If an adapter for another network is held,
        /// the as cast yields null instead of replacing it.
        /// </summary>
        public VkAdapter GetVkAdapter()
        {
            if (!CheckAdapter())
            {
                CreateAdapter(SocialNetworkId.Vk);
            }
            
            return _adapter as VkAdapter;
        }

        /// <summary>
        /// CreateAdapter runs first, so a different network replaces the held adapter. If the
        /// factory returns null, the caller gets code 0 "Unknown Social Network" and no login is
        /// attempted.
        /// </summary>
        public void Login(LoginOptions options, Action<LoginResponse> callback)
        {
            CreateAdapter(options.Social);

            if (!CheckAdapter())
            {
                var loginResponse = new LoginResponse()
                {
                    Code = 0,
                    Text = "Unknown Social Network"
                };
                callback.Invoke(loginResponse);
                return;
            }

            _adapter.Login(callback);
        }

        /// <summary>
        /// With no adapter held, one is built for networkId. When the adapter's logout completes,
        /// its login data is cleared, it is disposed and the field is nulled before the caller is
        /// told. If no adapter can be built, the callback is not invoked.
        /// </summary>
        public void Logout(Action<Response> callback, SocialNetworkId networkId)
        {
            if (!CheckAdapter())
            {
                CreateAdapter(networkId);
            }

            if (CheckAdapter())
            {
                _adapter.Logout(result =>
                {
                    _adapter.ClearLoginData();
                    _adapter.Dispose();
                    _adapter = null;
                    callback.Invoke(result);
                });
            }
        }

        /// <summary>
        /// Having no adapter counts as not logged in; otherwise the adapter's own flag decides.
        /// </summary>
        public bool IsLogined()
        {
            if (!CheckAdapter())
            {
                return false;
            }

            return _adapter.IsLogined;
        }

        public void WallPost(PostWallData post, Action<Response> callback)
        {
            if (!CheckAdapter())
            {
                callback.Invoke(_defaultNoLoginedResponse);
                return;
            }

            _adapter.PostWall(post, callback);
        }

        public void InviteFriends(InviteData invite, Action<Response> callback)
        {
            if (!CheckAdapter())
            {
                callback.Invoke(_defaultNoLoginedResponse);
                return;
            }

            _adapter.Invite(invite, callback);
        }

        public void SendAppRequest(InviteData data, Action<Response> callback)
        {
            if (!CheckAdapter())
            {
                callback.Invoke(_defaultNoLoginedResponse);
                return;
            }

            _adapter.AppRequest(data, callback);
        }

        /// <summary>
        /// Copies code and text from the shared default into a ProfileResponse, since the callback
        /// expects a different type.
        /// </summary>
        public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
            if (!CheckAdapter())
            {
                var response = new ProfileResponse
                {
                    Code = _defaultNoLoginedResponse.Code,
                    Text = _defaultNoLoginedResponse.Text
                };
                callback.Invoke(response);
                return;
            }

            _adapter.GetUserProfile(options, callback);
        }

        public void GetFriends(Action<FriendsResponse> callback)
        {
            if (!CheckAdapter())
            {
                var response = new FriendsResponse
                {
                    Code = _defaultNoLoginedResponse.Code,
                    Text = _defaultNoLoginedResponse.Text
                };
                callback.Invoke(response);
                return;
            }

            _adapter.GetFriends(callback);
        }

        public void GetAppFriends(Action<FriendsResponse> callback)
        {
            if (!CheckAdapter())
            {
                var response = new FriendsResponse
                {
                    Code = _defaultNoLoginedResponse.Code,
                    Text = _defaultNoLoginedResponse.Text
                };
                callback.Invoke(response);
                return;
            }

            _adapter.GetAppFriends(callback);
        }

        /// <summary>
        /// Returns an empty LoginResponse, not null, when there is no adapter. The profile overload
        /// below returns null instead.
        /// </summary>
        public LoginResponse GetAuthData()
        {
            if (!CheckAdapter())
            {
                return new LoginResponse();
            }

            return _adapter.GetAuthData();
        }
        
        public SocialProfile GetUserProfile()
        {
            if (!CheckAdapter())
            {
                return null;
            }

            return _adapter.GetUserProfile();
        }

        /// <summary>
        /// Keeps the current adapter when its network id matches, so repeated calls do not rebuild
        /// it. Otherwise the factory result replaces the field even if it is null. A non-null
        /// adapter is initialised with that network's configuration and the value 15f.
        /// </summary>
        private void CreateAdapter(SocialNetworkId socialNetworkId)
        {
            if (_adapter != null && _adapter.SocialNetworkId == socialNetworkId)
            {
                return;
            }
            
            _adapter = _socialNetworksAdaptersFactory.Create(new SocialNetworksAdaptersFactoryParams(socialNetworkId));

            _adapter?.Initialize(Config.SocialNetworks.GetSocialNetworkConfiguration(socialNetworkId), 15f);
        }

        public void CheckToken(string accessToken, string userId, Action<Response> callback)
        {
            if (!CheckAdapter())
            {
                callback.Invoke(_defaultNoLoginedResponse);
                return;
            }
            
            _adapter.CheckToken(accessToken, userId, callback);
        }

        private bool CheckAdapter()
        {
            return _adapter != null;
        }

        /// <summary>
        /// Clears stored login data but, unlike Logout, keeps the adapter.
        /// </summary>
        public void ClearLoginData()
        {
            if (_adapter != null)
            {
                _adapter.ClearLoginData();
            }
        }
    }
}
