/*
 * Takes one move off the counter for each UserMadeMove event, which also adds one to UsedMoves.
 */
using Digger.Events;

namespace Digger.Moves.EventHandlers
{
    public class DecreaseMoves : IEventHandler<UserMadeMove>
    {
        private readonly MovesController _movesController;

        public DecreaseMoves(MovesController movesController)
        {
            _movesController = movesController;
        }

        public void Handle(UserMadeMove eventMessage)
        {
            _movesController.DecreaseMoves(1);
        }
    }
}
