/*
 * Third-party login providers; None = 4 comes last, so the default value 0 is FB.
 */
namespace FBAnalytics
{
    public enum ThirdPartyLoginType
    {
        FB,
        OK,
        VK,
        GooglePlayGameService,
        None,
    }
}
