/*
 * Defines messages for social login and logout, first login, lives restored from a post, invites,
 * app requests, wall posts, the app-friends list and accepted messages. Four of them carry no
 * data, so the type alone is the signal. The rest take their values in the constructor. The login
 * and lives messages expose these through private setters, while the others use public fields that
 * any receiver can overwrite.
 */
using System.Collections.Generic;
using Social;

namespace Social.Events
{
    public class UserLoggedFirstTime
    {
    }

    public class SocialLogoutFinished
    {
    }

    public class SocialLogoutStarted
    {
    }

    public class SocialLoginStarted
    {
    }

    public class SocialLoginFinished
    {
        /// <summary>
        /// Both values are stored as given, without null checks.
        /// </summary>
        public SocialLoginFinished(LoginResponse loginResponse, SocialProfile profile)
        {
            LoginResponse = loginResponse;
            Profile = profile;
        }

        public LoginResponse LoginResponse { get; private set; }
        public SocialProfile Profile { get; private set; }
    }

    public class LivesRestoredFromPostMessage
    {
        /// <summary>
        /// Count is stored as given; zero or negative values are not rejected.
        /// </summary>
        public LivesRestoredFromPostMessage(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }

    public class InviteFinishedEvent
    {
        public bool IsSuccess;
        public InviteData InviteData;

        public InviteFinishedEvent(bool isSuccess, InviteData inviteData)
        {
            IsSuccess = isSuccess;
            InviteData = inviteData;
        }
    }

    public class AppRequestFinishedEvent
    {
        public bool IsSuccess;
        public InviteData InviteData;

        public AppRequestFinishedEvent(bool isSuccess, InviteData inviteData)
        {
            IsSuccess = isSuccess;
            InviteData = inviteData;
        }
    }

    public class PostWallFinishedEvent
    {
        public bool IsSuccess;
        public PostWallData PostWallData;

        public PostWallFinishedEvent(bool isSuccess, PostWallData postWallData)
        {
            IsSuccess = isSuccess;
            PostWallData = postWallData;
        }
    }

    public class GetAppFriendsFinishedEvent
    {
        /// <summary>
        /// The list reference is kept as passed, so later changes to that list show through this
        /// event.
        /// </summary>
        public List<SocialProfile> AppFriends;
        public GetAppFriendsFinishedEvent(List<SocialProfile> appFriends)
        {
            AppFriends = appFriends;
        }
    }

    public class MessageAcceptedEvent
    {
        public InviteData InviteData;
        public PostMessageType Type;
        public bool IsRequest;
        public bool IsSuccess;

        public MessageAcceptedEvent(InviteData inviteData, PostMessageType type, bool isRequest, bool isSuccess)
        {
            InviteData = inviteData;
            Type = type;
            IsRequest = isRequest;
            IsSuccess = isSuccess;
        }
    }
}
