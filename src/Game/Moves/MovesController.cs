/*
 * Tracks remaining and used moves and shows the remaining count in the view text. Initialize
 * subscribes a move event handler, and Dispose removes it. InitializeMoves sets the starting
 * count, and the decrease and increase methods adjust it. The windrose animation starts once five
 * or fewer moves remain.
 */
using System;
using Game.Moves.EventHandlers;
using JetBrains.Annotations;
using Zenject;

namespace Game.Moves {
    public class MovesController : IMovesController, IInitializable, IDisposable {
        private readonly MovesView _view;
        private readonly MovesAnimator _movesAnimator;

        private int _remainingMoves;
        private int _usedMoves;

        public MovesController(MovesView view, MovesAnimator movesAnimator) {
            _view = view;
            _movesAnimator = movesAnimator;
        }

        public void Initialize() {
            EventSubscriptions.Add<DecreaseMovesCountWhenUserMakeMove>();
        }

        public void Dispose() {
            EventSubscriptions.Remove<DecreaseMovesCountWhenUserMakeMove>();
        }

        public int RemainingMoves {
            get { return _remainingMoves; }
        }

        public int UsedMoves {
            get { return _usedMoves; }
        }

        /// <summary>
        /// Resets only the remaining count; _usedMoves keeps its value.
        /// </summary>
        public void InitializeMoves(int count) {
            _remainingMoves = count;
            _view.MovesText.SetText(_remainingMoves.ToString());
        }

        public void DecreaseMoves() {
            _remainingMoves--;
            _usedMoves++;
            _view.MovesText.SetText(_remainingMoves.ToString());

            // The IsAnimating check stops later decrements, such as 5 then 4, from starting a
            // second pulse loop.
            if (_remainingMoves <= 5 && _movesAnimator.IsAnimating == false) {
                _movesAnimator.StartAnimation();
            }
        }

        /// <summary>
        /// Changes only the displayed number, parsed back from the text, and leaves _remainingMoves
        /// as it was.
        /// </summary>
        public void FakeDecreaseMoves() {
            _view.MovesText.SetText((int.Parse(_view.MovesText.Text) - 1).ToString());
        }

        public void IncreaseMoves(int moves) {
            _remainingMoves += moves;
            _view.MovesText.SetText(_remainingMoves.ToString());
        }
    }
}
