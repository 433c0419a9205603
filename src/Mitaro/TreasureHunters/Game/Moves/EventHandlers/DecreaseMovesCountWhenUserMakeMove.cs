/*
 * Handles each PlayerMadeCombination event by using up one move through the moves controller;
 * MovesController registers this handler in Initialize and removes it in Dispose.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Moves.EventHandlers
{
    public class DecreaseMovesCountWhenUserMakeMove : IEventHandler<PlayerMadeCombination>
    {
        #region Fields

        private readonly IMovesController _movesController;

        #endregion Fields

        #region Constructors

        public DecreaseMovesCountWhenUserMakeMove(IMovesController movesController)
        {
            _movesController = movesController;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Reads nothing from the message, so every combination costs exactly one move.
        /// </summary>
        public void Handle(PlayerMadeCombination eventMessage)
        {
            _movesController.DecreaseMoves();
        }

        #endregion Public methods
    }
}
