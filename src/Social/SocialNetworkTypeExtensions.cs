// The game's own code, written from its callers: MainAnalyticsController and
// MainAnalyticsEventFiller label auth and friends events with socialType.GetName().
namespace Social
{
    public static class SocialNetworkTypeExtensions
    {
        /// <summary>
        /// The network's short name as the other analytics send it: "fb", "vk", "ok", or "none".
        /// </summary>
        public static string GetName(this SocialNetworkType socialType)
        {
            switch (socialType)
            {
                case SocialNetworkType.Facebook:
                    return "fb";
                case SocialNetworkType.VK:
                    return "vk";
                case SocialNetworkType.OK:
                    return "ok";
                default:
                    return "none";
            }
        }
    }
}
