/*
 * None is 0 and therefore the default; Facebook, VK and OK are 1 to 3.
 */
namespace Mitaro.TreasureHunters.Social {
    public enum SocialNetworkType {
        None, Facebook, VK, OK
    }
}
