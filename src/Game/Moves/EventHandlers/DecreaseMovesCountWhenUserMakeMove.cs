/*
 * Calls the moves controller's DecreaseMoves each time a PlayerMadeCombination event is handled,
 * tying the move counter to every player combination.
 */
using Game.Field.Events;

namespace Game.Moves.EventHandlers
{
    public class DecreaseMovesCountWhenUserMakeMove : IEventHandler<PlayerMadeCombination>
    {
        private readonly IMovesController _movesController;

        public DecreaseMovesCountWhenUserMakeMove(IMovesController movesController)
        {
            _movesController = movesController;
        }

        public void Handle(PlayerMadeCombination eventMessage)
        {
            _movesController.DecreaseMoves();
        }
    }
}
