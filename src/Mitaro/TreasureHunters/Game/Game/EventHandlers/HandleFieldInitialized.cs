/*
 * Reacts to the field-initialized event by preparing the start of play. Metaworld levels switch
 * the lives panel to real mode. Outside a tutorial, it looks for a first possible move: if none
 * exists the field is mixed, otherwise a hint for that move is started. During a tutorial it only
 * advances to the next tutorial step.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game.Events;
using Mitaro.TreasureHunters.Game.Hint;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Game.Tutorials;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.TopPanels.Lives;

namespace Mitaro.TreasureHunters.Game.Game.EventHandlers
{
    public class HandleFieldInitialized : IEventHandler<FieldInitializedEvent>
    {
        private readonly HintController _hintController;
        private readonly ITutorialsController _tutorialsController;
        private readonly IMovesFinder _movesFinder;
        private readonly IMixFieldController _mixFieldController;
        private readonly FieldController _fieldController;
        private readonly LivesPanelController _livesPanelController;
        private readonly SceneParamsRepository _sceneParamsRepository;

        public HandleFieldInitialized(HintController hintController,
            ITutorialsController tutorialsController,
            IMovesFinder movesFinder,
            IMixFieldController mixFieldController,
            FieldController fieldController,
            LivesPanelController livesPanelController, 
            SceneParamsRepository sceneParamsRepository)
        {
            _hintController = hintController;
            _tutorialsController = tutorialsController;
            _movesFinder = movesFinder;
            _mixFieldController = mixFieldController;
            _fieldController = fieldController;
            _livesPanelController = livesPanelController;
            _sceneParamsRepository = sceneParamsRepository;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            if (_sceneParamsRepository.GetParams<GameParams>(SceneId.Game).LevelType.IsAnyMetaworld())
            {
                _livesPanelController.SwitchMode(LivesMode.Real);
            }
            
            if (!_tutorialsController.IsTutorial)
            {
                // A null result means no possible move was found on the board.
                List<BaseItem> resultList = _movesFinder.GetFirstPossibleMove();
                
                if (resultList == null)
                {
                    // FindCombinationsOrMoveItems is handed to the mixer as a method, and
                    // returning here skips the hint because no move has been found on the mixed
                    // board.
                    _mixFieldController.MixField(_fieldController.FindCombinationsOrMoveItems);
                    return;
                }

                // Items of the found move go to the hint controller together with 4f.
                _hintController.StartHint(resultList, 4f);
            }
            else
            {
                // Tutorials drive their own steps, so no move search, mix or hint happens here.
                _tutorialsController.ShowNextStep();
            }
        }
    }
}
