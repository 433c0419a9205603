namespace Social
{
    /// <summary>
    /// Login response.
    /// </summary>
    public class LoginResponse : BaseResponse
    {
		
        public const int CODE_CANCEL = -13;
        public string UserId;
        public string AppId;
        public string AccessToken;
        public string SecretKey;
        public SocialNetworkType Type;

        /// <summary>
        /// The is try refresh session.
        /// Return true if we try get forse token from cache(does not request real login procedure), in other case return false
        /// </summary>
        public bool IsTryRefreshSession;
        /// <summary>
        /// True when the session came from the saved token instead of an interactive login.
        /// </summary>
        public bool RewardToken;
    }
}
