/*
 * Resets the moves purchase counter whenever the game scene reports it is initialized, so
 * purchases are counted per entry into that scene; other scene ids are ignored.
 */
using Scenes;
using Scenes.Events;

namespace Game.MovesPurchasing.EventHandlers {
    public class SceneInitializedEventHandler : IEventHandler<SceneInitialized> {
        private readonly IMovesPurchasesController _movesPurchasesController;

        public SceneInitializedEventHandler(IMovesPurchasesController movesPurchasesController) {
            _movesPurchasesController = movesPurchasesController;
        }
        public void Handle(SceneInitialized eventMessage) {
            if (eventMessage.SceneId == SceneId.Game) {
                _movesPurchasesController.ResetPurchasesCount();
            }
        }
    }
}
