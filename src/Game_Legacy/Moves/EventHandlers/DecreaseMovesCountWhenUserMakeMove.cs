/*
 * Spends one move on the moves controller for each PlayerMadeCombination event. MovesController
 * registers this handler in Initialize and removes it in Dispose.
 */
using Game_Legacy.GameField.Events;

namespace Game_Legacy.Moves.EventHandlers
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
