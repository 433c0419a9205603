/*
 * Tracks remaining and used moves, mirrors the remaining count into MovesView's text, and starts
 * the warning animation once few moves remain. Initialize and Dispose add and remove the handler
 * subscription tied to the user making a move.
 */
using System;
using Zenject;

public class MovesController : IDisposable, IMovesController, IInitializable
{
    private readonly MovesView _view;
    private readonly MovesAnimator _movesAnimator;

    private int _remainingMoves;
    private int _usedMoves;

    public MovesController(MovesView view, MovesAnimator movesAnimator)
    {
        _view = view;
        _movesAnimator = movesAnimator;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.DecreaseMovesCountWhenUserMakeMove>();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.DecreaseMovesCountWhenUserMakeMove>();
    }

    public int RemainingMoves => _remainingMoves;

    public int UsedMoves => _usedMoves;

    /// <summary>
    /// Sets only the remaining count; _usedMoves is not reset here.
    /// </summary>
    public void InitializeMoves(int count)
    {
        _remainingMoves = count;
        _view.MovesText.SetText(_remainingMoves.ToString());
    }

    public void DecreaseMoves()
    {
        _remainingMoves -= 1;
        _usedMoves += 1;
        _view.MovesText.SetText(_remainingMoves.ToString());
        // Example: going from 6 to 5 starts the animator. Later decrements find IsAnimating
        // already set and do not start a second pulse loop.
        if (_remainingMoves <= 5)
        {
            if (!_movesAnimator.IsAnimating)
            {
                _movesAnimator.StartAnimation();
            }
        }
    }
    
    public void FakeDecreaseMoves()
    {
        // Changes only the displayed number by parsing the current text; int.Parse throws if that
        // text is not an integer. The next real update overwrites it with _remainingMoves.
        _view.MovesText.SetText((int.Parse(_view.MovesText.Text) - 1).ToString());
    }

    public void IncreaseMoves(int moves)
    {
        // Does not stop a running warning animation.
        _remainingMoves += moves;
        _view.MovesText.SetText(_remainingMoves.ToString());
    }
}
