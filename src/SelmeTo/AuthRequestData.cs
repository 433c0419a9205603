/*
 * Login details used to build the authentication message. Request data types passed to
 * TryReconnect derive from it, so a lost session can be renewed with their own credentials.
 */
using System.Collections.Generic;
using SocialNetworks;

namespace SelmeTo
{
    public class AuthRequestData : BaseRequestData
    {
        public string AccessToken;
        public string FirstName;
        public List<string> Friends;
        public string LastName;
        public SocialNetworkId NetworkId;
        public int Sex;

        /// <summary>
        /// Names default to "mobile" and Friends to an empty list, so serialization has values when
        /// a caller sets none.
        /// </summary>
        public AuthRequestData()
        {
            Friends = new List<string>();
            FirstName = "mobile";
            LastName = "mobile";
        }
    }
}
