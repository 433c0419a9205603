/*
 * How a game-services login was triggered: First = 0, Auto = 1, Manually = 2.
 */
namespace Mitaro.TreasureHunters.GPG
{
    public enum GPGLoginCallReason
    {
        First,
        Auto,
        Manually,
    }
}
