/*
 * Keeps the remaining and used move counts and shows the remaining count in the view's text.
 * Initialize subscribes the handler that calls DecreaseMoves on each player combination.
 * InitializeMoves sets the starting budget and IncreaseMoves adds to it. Once the remaining count
 * reaches five or fewer, the windrose animation starts.
 */
using System;
using Mitaro.TreasureHunters.UI;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Moves
{
    public class MovesController : IMovesController, IInitializable, IDisposable
    {
        #region Fields

        private readonly MovesView _view;
        private readonly MovesAnimator _movesAnimator;
        private int _remainingMoves;
        private int _usedMoves;

        #endregion

        #region Constructors

        public MovesController(MovesView view, MovesAnimator movesAnimator)
        {
            _view = view;
            _movesAnimator = movesAnimator;
        }

        #endregion

        #region Public Methods

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.DecreaseMovesCountWhenUserMakeMove>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.DecreaseMovesCountWhenUserMakeMove>();
        }
        public int RemainingMoves
        {
            get { return _remainingMoves; }
        }

        public int UsedMoves
        {
            get { return _usedMoves; }
        }

        /// <summary>
        /// Sets only the remaining count; _usedMoves keeps any earlier value.
        /// </summary>
        public void InitializeMoves(int count)
        {
            _remainingMoves = count;
            _view.MovesText.SetText(_remainingMoves.ToString());
        }

        public void DecreaseMoves()
        {
            _remainingMoves --;
            _usedMoves ++;
            _view.MovesText.SetText(_remainingMoves.ToString());
            // The IsAnimating check starts the animation only once. Example: starting from 7, the
            // second move leaves 5 and starts it, and later moves do not restart it.
            if(_remainingMoves <= 5 && !_movesAnimator.IsAnimating)
            {
                _movesAnimator.StartAnimation();
            }
        }

        /// <summary>
        /// Changes only the displayed number, parsed back from the text, and leaves both counters
        /// as they are. The next real update rewrites the text from _remainingMoves. int.Parse
        /// throws if the text is not an integer.
        /// </summary>
        public void FakeDecreaseMoves()
        {
            _view.MovesText.SetText((int.Parse(_view.MovesText.Text) - 1).ToString());
        }

        /// <summary>
        /// Adding moves does not stop an animation that DecreaseMoves has already started.
        /// </summary>
        public void IncreaseMoves(int moves)
        {
            _remainingMoves += moves;
            _view.MovesText.SetText(_remainingMoves.ToString());
        }

        #endregion
    }
}
