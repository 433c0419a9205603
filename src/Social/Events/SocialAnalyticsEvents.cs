/*
 * Defines the payloads SendAnalytics reacts to: four carry the social network type involved, and
 * AuthFailed carries a text instead. Each value is set once in the constructor behind a private
 * setter, so receivers can read it but not change it.
 */
using System;
using Social;

namespace Social.Events
{
    public class UserOpenedAuthForm
    {
        public UserOpenedAuthForm(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }

        public SocialNetworkType SocialType { get; private set; }
    }
    public class UserGotAppFriends
    {
        public UserGotAppFriends(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
        public SocialNetworkType SocialType { get; private set; }
    }
    public class UserGotAllFriends
    {
        public UserGotAllFriends(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
        public SocialNetworkType SocialType { get; private set; }
    }
    public class AuthFailed
    {
        /// <summary>
        /// The text is stored as given, with no null or empty check.
        /// </summary>
        public AuthFailed(String text)
        {
            Text = text;
        }
        public String Text{get; private set; }
    }
    public class UserGotUserData
    {
        public UserGotUserData(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
        public SocialNetworkType SocialType { get; private set; }
    }
}
