/*
 * Holds a social network login result: the base Response code and text plus token, reward flag,
 * network and user fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SocialNetworks.Adapters.SocialUtils
{
    public class LoginResponse : Response
    {
        public string AccessToken;
        public bool RewardToken;
        public SocialNetworkId SocialNetworkId;
        public string UserId;

        public LoginResponse()
        {
        }

        /// <summary>
        /// Forwards code and text to Response; the string fields stay null and RewardToken stays
        /// false.
        /// </summary>
        public LoginResponse(int code, string text) : base(code, text)
        {
        }
    }
}
