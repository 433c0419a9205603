/*
 * Sends a friend invite through the active social adapter and reports one result. It logs in first
 * when needed. The InInviteProcess flag on the shared social model allows one invite at a time.
 * The caller's callback is stored in a field so that every branch can end in
 * OnInviteProcessFinished. If the adapter is logged in, the invite goes out at once; if a previous
 * network is known, a silent login runs first; otherwise the auth window is opened.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.InvitesSender.Signals;
using Configs;
using Internets;
using Windows;
using Windows.Auth;

namespace SocialNetworks.Modules.InvitesSender
{
    public class SocialInvitesSender : ISocialInvitesSender
    {
        private readonly Models.Roots.Players.Social.SocialModel _socialModel;
        private readonly ISocialAdapterSelector _socialAdapterSelector;
        private readonly ISocialLoginer _socialLoginer;
        private readonly SocialInviteHasBeenFinished _socialInviteHasBeenFinished;

        /// <summary>
        /// Holds the callback of the invite in flight. It is set only after the busy check passes,
        /// so a rejected call never replaces it.
        /// </summary>
        private Action<Response> _callback;

        public SocialInvitesSender(Models.Roots.Players.Social.SocialModel socialModel, ISocialAdapterSelector socialAdapterSelector, ISocialLoginer socialLoginer, SocialInviteHasBeenFinished socialInviteHasBeenFinished)
        {
            _socialModel = socialModel;
            _socialAdapterSelector = socialAdapterSelector;
            _socialLoginer = socialLoginer;
            _socialInviteHasBeenFinished = socialInviteHasBeenFinished;
        }

        public void SendInvite(InviteData inviteData, Action<Response> callback)
        {
            if (_socialModel.InInviteProcess)
            {
                // This early answer goes to the callback passed in now, and leaves the running
                // invite and its in-progress flag untouched.
                callback.Invoke(new Response(){Code = -103});
                
                return;
            }
            
            _callback = callback;
            _socialModel.InInviteProcess = true;
            // Connectivity is checked before any login attempt. An offline call finishes at once
            // with code -99 and never touches the adapter.
            if (Internet.IsConnected())
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.InviteFriends(inviteData, response => { OnInviteProcessFinished(response, inviteData); });
                }
                else if (_socialModel.WasLogined())
                {
                    // The user has logged in before, but the adapter is not logged in now, so
                    // login is retried with the last network id. A failed login response is passed
                    // on unchanged as the invite result.
                    _socialLoginer.Login(_socialModel.LastSocialNetworkId, SocialLoginOrigin.Invite, loginResponse =>
                    {
                        if (loginResponse.IsSuccess)
                        {
                            _socialAdapterSelector.InviteFriends(inviteData, response => { OnInviteProcessFinished(response, inviteData); });
                        }
                        else
                        {
                            OnInviteProcessFinished(loginResponse, inviteData);
                        }
                    });
                }
                else
                {
                    // With no earlier login, the auth window is shown. Its callback checks the
                    // adapter's login state again, and if the adapter is still not logged in, the
                    // invite finishes with -101.
                    WindowsManager.OpenWindow(WindowId.Auth, new AuthWindowParams(SocialLoginOrigin.Invite, false, () =>
                    {
                        if (_socialAdapterSelector.IsLogined())
                        {
                            _socialAdapterSelector.InviteFriends(inviteData, response => { OnInviteProcessFinished(response, inviteData); });
                        }
                        else
                        {
                            OnInviteProcessFinished(new Response(){Code = -101, Text = "user cancel"}, inviteData);
                        }
                    }));
                }
            }
            else
            {
                OnInviteProcessFinished(new Response(){Code = -99, Text = "No internet"}, inviteData);
            }
        }

        /// <summary>
        /// Every path exits here. The busy flag is cleared first, so the callback may start a new
        /// invite. Then the finished signal fires with the number of invited user ids, and then the
        /// stored callback runs.
        /// </summary>
        private void OnInviteProcessFinished(Response response, InviteData inviteData)
        {
            _socialModel.InInviteProcess = false;
            _socialInviteHasBeenFinished.Fire(response, inviteData.UserIds.Length);
            _callback.Invoke(response);
        }
    }
}
