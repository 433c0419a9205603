/*
 * Runs once the field reports that it is initialized. Outside a tutorial it looks for a possible
 * move: if none is found, the field is mixed with FindCombinationsOrMoveItems as the callback;
 * otherwise a hint for the first move found is scheduled. Inside a tutorial it only shows the next
 * tutorial step and skips the move search and the hint.
 */
using JetBrains.Annotations;
using Game.Hint;

namespace EventHandlers.GameEventHandlers
{
    public class HandleFieldInitialized : IEventHandler<Events.GameEvents.FieldInitialized>
    {
        private readonly HintController _hintController;

        private readonly ITutorialsController _tutorialsController;

        private readonly IMovesFinder _movesFinder;

        private readonly IMixFieldController _mixFieldController;

        private readonly Game.FieldController _fieldController;

        public HandleFieldInitialized(HintController hintController, ITutorialsController tutorialsController,
            IMovesFinder movesFinder, IMixFieldController mixFieldController, Game.FieldController fieldController)
        {
            _hintController = hintController;
            _tutorialsController = tutorialsController;
            _movesFinder = movesFinder;
            _mixFieldController = mixFieldController;
            _fieldController = fieldController;
        }

        public void Handle(Events.GameEvents.FieldInitialized eventMessage)
        {
            if (!_tutorialsController.IsTutorial)
            {
                var possibleMove = _movesFinder.GetFirstPossibleMove();
                if (possibleMove == null)
                {
                    // A board with no possible move is shuffled before the player gets to act.
                    _mixFieldController.MixField(_fieldController.FindCombinationsOrMoveItems);
                }
                else
                {
                    // The 4.0 delay matches the default delay of the HintItems event.
                    _hintController.StartHint(possibleMove, 4.0f);
                }
            }
            else
            {
                _tutorialsController.ShowNextStep();
            }
        }
    }
}
