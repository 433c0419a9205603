/*
 * Bonus use reasons: Default is 0 and LastTarget is 1.
 */
namespace Mitaro.TreasureHunters.Windows.BuyBonus {
    public enum UseBonusCallReason {
        Default, LastTarget
    }
}
