/*
 * Keeps the move count, which starts at 40, and the number of moves spent, and pushes every change
 * to MovesView. Initialize subscribes the move event handlers and shows the starting value;
 * Dispose unsubscribes them.
 */
using System;
using Zenject;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Digger.Moves
{
    public class MovesController : IInitializable, IDisposable
    {
        private readonly MovesView _view;
        private ObscuredInt _moves = 40;

        public int Moves => _moves;
        public int UsedMoves { get; private set; }

        public MovesController(MovesView view)
        {
            _view = view;
        }
        
        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.DecreaseMoves>();
            EventSubscriptions.Add<EventHandlers.AnimateMovesItem>();
            _view.SetMoves((int)_moves);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.DecreaseMoves>();
            EventSubscriptions.Remove<EventHandlers.AnimateMovesItem>();
        }

        public void DecreaseMoves(int value)
        {
            // Not clamped, so the count can fall below zero; from 40, three decreases of 1 show 37
            // with UsedMoves at 3.
            _moves -= value;
            _view.SetMoves((int)_moves);
            UsedMoves += value;
        }

        public void SetMoves(int value)
        {
            _moves = value;
            _view.SetMoves((int)_moves);
        }
    }
}
