/*
 * Base for the login dialog's stage prefabs. Each subclass overrides Setup to read its params, and
 * all of them share a lookup of localized network names.
 */
using SocialNetworks;

namespace Windows.Auth
{
    public class AuthWindowStage : Utils.MonoBeh
    {
        /// <summary>
        /// Serialized on each stage prefab; AuthWindow reads it to block closing during Process.
        /// </summary>
        public AuthWindowState AuthWindowState;

        public virtual void Setup(Utils.State.IStateParams windowStateParams)
        {
        }

        protected static string GetSocialNetworkName(SocialNetworkId socialNetworkId)
        {
            switch (socialNetworkId)
            {
                case SocialNetworkId.Vk:
                    return Localizations.Localization.GetString(LocalizationStringId.VkName);
                case SocialNetworkId.Ok:
                    return Localizations.Localization.GetString(LocalizationStringId.OkName);
                case SocialNetworkId.Fb:
                    return Localizations.Localization.GetString(LocalizationStringId.FbName);
                default:
                    // Only Vk, Ok and Fb have names; any other network throws and aborts the
                    // Process or Success stage setup.
                    throw new System.Exception($"cant find name for social network {socialNetworkId}");
            }
        }
    }
}
