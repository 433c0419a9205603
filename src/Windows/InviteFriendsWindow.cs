/*
 * Invite-friends window that sets up the invite-specific VK and FB friend groups with the call
 * reason from its parameters and reports a screen view. The caller's callback runs after the base
 * close logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
	public class InviteFriendsWindow : BaseFriendsWindow
	{
		InviteFriendsWindowParams _params;
		List<string> _invitedFriends = new List<string>();

		public override void Initialize(BaseWindowParams @params)
		{
			// Assigned before base.Initialize, so the group overrides below already see CallReason
			// if they run during it.
			_params = @params as InviteFriendsWindowParams;
			base.Initialize(@params);
			_analyticsController.SendInviteScreenView(_params.CallReason);
		}

		public override void OnClose()
		{
			base.OnClose();
			if (_params.Callback != null)
			{
				_params.Callback();
			}
		}

        protected override void InitializeVKGroup()
        {
			base.InitializeVKGroup();
			(_vkGroup as VKFriendsGroupForInviteFriends).Initialize(_friendsType, _params.CallReason);
        }

        protected override void InitializeFBGroup()
        {
			base.InitializeFBGroup();
			(_fbGroup as FBFriendsGroupForInviteFriends).Initialize(_friendsType, _params.CallReason);
        }
    }

	public class InviteFriendsWindowParams : BaseWindowParams
	{
		public Action Callback;
		public InviteFriendsCallReason CallReason;

		public InviteFriendsWindowParams(Action callback, InviteFriendsCallReason callReason)
		{
			Callback = callback;
			CallReason = callReason;
		}
	}
}
