/*
 * Reacts to FieldInitializedEvent, which GameController publishes at the end of its startup
 * sequence. In metaworld levels the lives panel switches to real mode. Outside tutorials it looks
 * up the first possible move: with none, the field is mixed and FindCombinationsOrMoveItems runs
 * once the mix completes; otherwise a hint starts on that move. During a tutorial both are skipped
 * and the tutorial's next step is shown instead.
 */
using Game.Field;
using Game.Game.Events;
using Game.Hint;
using Game.Mixing;
using Game.TopPanels.Lives;
using Game.Tutorials;
using System.Collections.Generic;
using Zenject;
using Scenes;
using TopPanels.Lives;

namespace Game.Game.EventHandlers
{
    public class HandleFieldInitialized : IEventHandler<FieldInitializedEvent>
    {
        private readonly HintController _hintController;
        private readonly ITutorialsController _tutorialsController;
        private readonly IMovesFinder _movesFinder;
        private readonly IMixFieldController _mixFieldController;
        private readonly FieldController _fieldController;
        private readonly LivesPanelController _livesPanelController;
        private readonly SceneParamsHolder _sceneParamsHolder;

        public HandleFieldInitialized(HintController hintController, ITutorialsController tutorialsController,
            IMovesFinder movesFinder, IMixFieldController mixFieldController, FieldController fieldController,
            LivesPanelController livesPanelController, SceneParamsHolder sceneParamsHolder)
        {
            _hintController = hintController;
            _tutorialsController = tutorialsController;
            _movesFinder = movesFinder;
            _mixFieldController = mixFieldController;
            _fieldController = fieldController;
            _livesPanelController = livesPanelController;
            _sceneParamsHolder = sceneParamsHolder;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            // The level type comes from the scene params because the event carries no data.
            if (_sceneParamsHolder.GetParams<GameParams>(SceneId.Game).LevelType.IsAnyMetaworld())
                _livesPanelController.SwitchMode(LivesMode.Real);

            if (_tutorialsController.IsTutorial == false)
            {
                List<BaseItem> move = _movesFinder.GetFirstPossibleMove();
                // Null means the field has no possible move, so it is mixed instead of a hint
                // being shown.
                if (move == null)
                {
                    _mixFieldController.MixField(_fieldController.FindCombinationsOrMoveItems);
                }
                else
                {
                    _hintController.StartHint(move, 4f);
                }
            }
            else
            {
                _tutorialsController.ShowNextStep();
            }
        }
    }
}
