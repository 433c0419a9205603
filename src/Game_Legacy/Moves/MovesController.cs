/*
 * Tracks remaining and used moves and mirrors the remaining count to the MovesCounter display.
 * Each real decrease also fires MovesDecreasedSignal with the running used-move total. Initialize
 * and Dispose add and remove the event handler that decreases moves once per player combination.
 */
using System;
using Game_Legacy.Moves.EventHandlers;
using Game_Legacy.Moves.Signals;
using Scenes;
using Zenject;

namespace Game_Legacy.Moves
{
    public class MovesController : IMovesController, IInitializable, IDisposable
    {
        private readonly MovesCounter _movesCounter;
        private readonly MovesDecreasedSignal _movesDecreasedTrigger;

        private int _remainingMoves;
        private int _usedMoves;

        public MovesController(MovesCounter movesCounter, MovesDecreasedSignal movesDecreasedTrigger)
        {
            _movesCounter = movesCounter;
            _movesDecreasedTrigger = movesDecreasedTrigger;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<DecreaseMovesCountWhenUserMakeMove>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<DecreaseMovesCountWhenUserMakeMove>();
        }

        public int RemainingMoves => _remainingMoves;

        public int UsedMoves => _usedMoves;

        /// <summary>
        /// Sets only the remaining count; the used-move total is left unchanged.
        /// </summary>
        public void InitializeMoves(int count)
        {
            _remainingMoves = count;
            _movesCounter.SetMoves(_remainingMoves);
        }

        /// <summary>
        /// The count has no lower bound, so a call with 0 remaining leaves -1. The signal carries
        /// the used total, so the third call fires 3.
        /// </summary>
        public void DecreaseMoves()
        {
            _remainingMoves--;
            _usedMoves++;
            _movesCounter.SetMoves(_remainingMoves);
            _movesDecreasedTrigger.Fire(_usedMoves);
        }

        /// <summary>
        /// Reads the number currently shown, lowers only the display by one, and leaves both stored
        /// counters unchanged.
        /// </summary>
        public void FakeDecreaseMoves()
        {
            _movesCounter.SetMoves(_movesCounter.Moves - 1);
        }

        public void IncreaseMoves(int moves)
        {
            _remainingMoves += moves;
            _movesCounter.SetMoves(_remainingMoves);
        }
    }
}
