/*
 * Window for inviting friends that passes its call reason to both friend groups and reports the
 * screen view to analytics; the callback from its params runs when the window closes.
 */
using System;
using System.Collections.Generic;
using GameTime;
using Windows.Friends;
using Analytics.Main;
using Windows.InviteFriends;
using Preloader;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
namespace Windows.InviteFriends
{
    public class InviteFriendsWindow : BaseFriendsWindow
    {
        private InviteFriendsWindowParams _params;
        private List<string> _invitedFriends = new List<string>();

        public override void Initialize(BaseWindowParams @params)
        {
            // Must be InviteFriendsWindowParams, since any other type makes the cast yield null;
            // it is assigned before base.Initialize so that CallReason is ready for the group
            // initializer overrides.
            _params = @params as InviteFriendsWindowParams;
            base.Initialize(@params);
            _mainAnalyticsController.SendInviteScreenView(_params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();
            
            // Runs after the base close, and a null callback is skipped.
            _params.Callback?.Invoke();
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);
        }
        
        protected override void InitializeVKGroup()
        {
            // The cast below expects the base to leave _vkGroup as a
            // VKFriendsGroupForInviteFriends; any other type yields null.
            base.InitializeVKGroup();
            (_vkGroup as VKFriendsGroupForInviteFriends).Initialize(_friendsType, _params.CallReason);
        }

        protected override void InitializeFBGroup()
        {
            base.InitializeFBGroup();
            (_fbGroup as FBFriendsGroupForInviteFriends).Initialize(_friendsType, _params.CallReason);
        }
    }
}
