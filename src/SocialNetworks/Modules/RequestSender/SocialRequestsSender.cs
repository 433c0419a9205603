/*
 * Sends an app request to chosen users through the active social adapter and reports one result,
 * logging in first if needed. The InRequestProcess flag on the shared social model allows one
 * request at a time. The callback is stored so that every branch, including the login and auth
 * window callbacks, finishes through OnRequestProcessFinished.
 */
using System;
using Configs;
using DialogModule;
using DialogModule.Configs.Params;
using Internets;
using Models.Roots.Players.Social;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.RequestSender.Signals;
using Windows;
using Windows.Auth;

namespace SocialNetworks.Modules.RequestSender
{
    public class SocialRequestsSender : ISocialRequestsSender
    {
        private readonly ISocialAdapterSelector _socialAdapterSelector;
        private readonly ISocialLoginer _socialLoginer;
        private readonly SocialModel _socialModel;
        private readonly SocialRequestHasBeenFinished _socialRequestHasBeenFinished;
        
        /// <summary>
        /// Callback of the request in flight, read only by OnRequestProcessFinished. A rejected
        /// overlapping call leaves it as it was.
        /// </summary>
        private Action<Response> _callback;

        public SocialRequestsSender(ISocialAdapterSelector socialAdapterSelector, ISocialLoginer socialLoginer, SocialModel socialModel, SocialRequestHasBeenFinished socialRequestHasBeenFinished)
        {
            _socialAdapterSelector = socialAdapterSelector;
            _socialLoginer = socialLoginer;
            _socialModel = socialModel;
            _socialRequestHasBeenFinished = socialRequestHasBeenFinished;
        }

        public void SendRequest(InviteData inviteData, Action<Response> callback)
        {
            // Overlapping calls get -103 through their own callback.
            if (_socialModel.InRequestProcess)
            {
                callback.Invoke(new Response(){Code = -103});
                return;
            }
            
            _callback = callback;
            // The flag is raised before any asynchronous work, so a second call made during login
            // or while the auth window is open is rejected.
            _socialModel.InRequestProcess = true;
            if (Internet.IsConnected())
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.SendAppRequest(inviteData, response => { OnRequestProcessFinished(response, inviteData); });
                }
                else if (_socialModel.WasLogined())
                {
                    // Silent re-login into the last used network with origin Request. On success
                    // the request is sent; otherwise the login response itself becomes the result.
                    _socialLoginer.Login(_socialModel.LastSocialNetworkId, SocialLoginOrigin.Request, loginResponse =>
                    {
                        if (loginResponse.IsSuccess)
                        {
                            _socialAdapterSelector.SendAppRequest(inviteData, response => { OnRequestProcessFinished(response, inviteData); });
                        }
                        else
                        {
                            OnRequestProcessFinished(loginResponse, inviteData);
                        }
                    });
                }
                else
                {
                    // No earlier login, so the auth window is opened and its callback decides. If
                    // the adapter is still not logged in, the request ends with -101 "user
                    // cancel".
                    WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialLoginOrigin.Request, false, () =>
                    {
                        if (_socialAdapterSelector.IsLogined())
                        {
                            _socialAdapterSelector.SendAppRequest(inviteData, response => { OnRequestProcessFinished(response, inviteData); });
                        }
                        else
                        {
                            OnRequestProcessFinished(new Response(){Code = -101, Text = "user cancel"}, inviteData);
                        }
                    }));
                }
            }
            else
            {
                // Offline, so the request finishes at once with -99, still clearing the flag and
                // firing the signal.
                OnRequestProcessFinished(new Response(){Code = -99, Text = "No internet"}, inviteData);
            }
        }

        /// <summary>
        /// The flag is cleared before the callback runs. The signal carries the response and the
        /// count of user ids in inviteData.
        /// </summary>
        private void OnRequestProcessFinished(Response response, InviteData inviteData)
        {
            _socialModel.InRequestProcess = false;
            _socialRequestHasBeenFinished.Fire(response, inviteData.UserIds.Length);
            _callback.Invoke(response);
        }
    }
}
