/*
 * Each PlayerMadeCombination event triggers exactly one DecreaseMoves call on the injected moves
 * controller; the event carries no data, so the amount subtracted is decided inside that
 * controller.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class DecreaseMovesCountWhenUserMakeMove : IEventHandler<Events.GameEvents.PlayerMadeCombination>
    {
        private readonly IMovesController _movesController;

        public DecreaseMovesCountWhenUserMakeMove(IMovesController movesController)
        {
            _movesController = movesController;
        }

        public void Handle(Events.GameEvents.PlayerMadeCombination eventMessage)
        {
            _movesController.DecreaseMoves();
        }
    }
}
