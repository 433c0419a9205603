/*
 * Why a SuperType is set: at initialisation (0) or changed in a combination (1).
 */
namespace Mitaro.TreasureHunters.Game
{
    public enum SuperTypeSetReason
    {
        Initialize,
        ChangeInCombination,
    }
}
