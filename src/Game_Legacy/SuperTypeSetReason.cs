/*
 * Why a super type was set: initialization, a combination change, or a moves purchase.
 */
namespace Game_Legacy
{
    public enum SuperTypeSetReason
    {
        Initialize,
        ChangeInCombination,
        MovesPurchase
    }
}
