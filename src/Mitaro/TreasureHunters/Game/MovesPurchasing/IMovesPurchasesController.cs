/*
 * Counts move purchases, with increment and reset.
 */
namespace Game.MovesPurchasing
{
    public interface IMovesPurchasesController
    {
        int CurrentPurchasesCount { get; }
        void IncreasePurchasesCount();
        void ResetPurchasesCount();
    }
}
