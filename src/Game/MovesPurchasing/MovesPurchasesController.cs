/*
 * Counts moves purchases. Initialize registers the two handlers that drive it: a purchase event
 * adds one to the count, and initialization of the game scene sets it back to zero.
 */
using Game.MovesPurchasing.EventHandlers;
using JetBrains.Annotations;
using Zenject;

namespace Game.MovesPurchasing {
    public class MovesPurchasesController : IMovesPurchasesController, IInitializable {
        private int _currentPurchasesCount;

        public void Initialize() {
            EventSubscriptions.Add<MovesPurchasedEventHandler>();
            EventSubscriptions.Add<SceneInitializedEventHandler>();
        }

        public int CurrentPurchasesCount {
            get {
                return _currentPurchasesCount;
            }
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
