/*
 * Why a third-party login ran: at app start (0) or on an explicit login (1).
 */
namespace FBAnalytics
{
    public enum ThirdPartyLoginCallReason
    {
        AppStart,
        Login,
    }
}
