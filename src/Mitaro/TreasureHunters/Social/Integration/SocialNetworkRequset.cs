/*
 * Request kinds: Login 0, WallPost 1, InviteToApp 2.
 */
namespace Mitaro.TreasureHunters.Social.Integration
{
    public enum SocialNetworkRequset
    {
        Login,
        WallPost,
        InviteToApp,       
    }
}
