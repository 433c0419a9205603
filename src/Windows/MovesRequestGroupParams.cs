/*
 * Request-group parameters holding the action MovesRequestGroup calls after a successful app
 * request.
 */
using System;

namespace Windows {
    public class MovesRequestGroupParams : BaseRequestGroupParams
    {
        public Action OnFriendsInvited;

        public MovesRequestGroupParams(Action onFriendInvited) {
            OnFriendsInvited = onFriendInvited;
        }
    }
}
