/*
 * Keeps a purchase counter that Initialize wires to two event handlers. One adds 1 for each
 * moves-for-coins purchase and the other resets it to 0 when the game scene initializes;
 * CurrentPurchasesCount exposes the value.
 */
using Mitaro.TreasureHunters.Game.MovesPurchasing.EventHandlers;
using Zenject;

namespace Mitaro.TreasureHunters.Game.MovesPurchasing
{
    public class MovesPurchasesController : IMovesPurchasesController, IInitializable
    {
        private int _currentPurchasesCount;

        public void Initialize()
        {
            EventSubscriptions.Add<MovesPurchasedEventHandler>();
            EventSubscriptions.Add<SceneInitializedEventHandler>();
        }

        public int CurrentPurchasesCount
        {
            get { return _currentPurchasesCount; }
        }

        public void IncreasePurchasesCount()
        {
            _currentPurchasesCount++;
        }

        public void ResetPurchasesCount()
        {
            _currentPurchasesCount = 0;
        }
    }
}
