/*
 * Posts to the user's wall through the active adapter, logging in again to the last network when
 * needed. It fires a finished signal before calling back. Unlike the invite and request senders,
 * it keeps no busy flag and never opens the auth window. A user who has never logged in gets code
 * 0 "unknown_error".
 */
using System;
using SocialNetworks.Adapters.SocialUtils;
using Configs;
using Internets;
using Models.Roots.Players.Social;
using SocialNetworks.Modules.WallPoster.Signals;

namespace SocialNetworks.Modules.WallPoster
{
    public class SocialWallPoster : ISocialWallPoster
    {
        private readonly ISocialAdapterSelector _socialAdapterSelector;
        private readonly SocialModel _socialModel;
        private readonly ISocialLoginer _socialLoginer;
        private readonly SocialWallPostingHasBeenFinished _socialWallPostingHasBeenFinished;

        /// <summary>
        /// Each call replaces this callback. The null-conditional invoke in OnWallPostingFinished
        /// allows it to be null.
        /// </summary>
        private Action<Response> _callback;

        public SocialWallPoster(ISocialAdapterSelector socialAdapterSelector, SocialModel socialModel, ISocialLoginer socialLoginer, SocialWallPostingHasBeenFinished socialWallPostingHasBeenFinished)
        {
            _socialAdapterSelector = socialAdapterSelector;
            _socialModel = socialModel;
            _socialLoginer = socialLoginer;
            _socialWallPostingHasBeenFinished = socialWallPostingHasBeenFinished;
        }
        
        public void PostWall(PostWallData post, Action<Response> callback)
        {
            _callback = callback;
            if (Internet.IsConnected())
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    // The method group is passed directly because, with no recipient count to
                    // report, the response needs no extra data.
                    _socialAdapterSelector.WallPost(post, OnWallPostingFinished);
                }
                else if (_socialModel.WasLogined())
                {
                    _socialLoginer.Login(_socialModel.LastSocialNetworkId, SocialLoginOrigin.WallPost, loginResponse =>
                    {
                        if (loginResponse.IsSuccess)
                        {
                            _socialAdapterSelector.WallPost(post, OnWallPostingFinished);
                        }
                        else
                        {
                            OnWallPostingFinished(loginResponse);
                        }
                    });
                }
                else
                {
                    OnWallPostingFinished(new Response(0, "unknown_error"));
                }
            }
            else
            {
                OnWallPostingFinished(new Response(-99, "no internet"));
            }
        }

        /// <summary>
        /// The signal fires before the callback, so signal listeners see the result first.
        /// </summary>
        private void OnWallPostingFinished(Response response)
        {
            _socialWallPostingHasBeenFinished.Fire(response);
            _callback?.Invoke(response);
        }
    }
}
