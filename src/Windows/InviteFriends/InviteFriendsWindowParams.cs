/*
 * Carries the close callback and call reason that InviteFriendsWindow reads during setup and on
 * close.
 */
using System;

namespace Windows.InviteFriends
{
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
