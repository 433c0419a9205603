/*
 * Zeroes the moves-purchase count whenever a SceneInitialized event reports the game scene, so
 * each load of that scene starts with no purchases; events for other scenes are ignored.
 */
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Scenes.Events;

namespace Mitaro.TreasureHunters.Game.MovesPurchasing.EventHandlers
{
    public class SceneInitializedEventHandler : IEventHandler<SceneInitialized>
    {
        private readonly IMovesPurchasesController _movesPurchasesController;

        public SceneInitializedEventHandler(IMovesPurchasesController movesPurchasesController)
        {
            _movesPurchasesController = movesPurchasesController;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            if (eventMessage.SceneId == SceneId.Game)
            {
                _movesPurchasesController.ResetPurchasesCount();
            }
        }
    }
}
