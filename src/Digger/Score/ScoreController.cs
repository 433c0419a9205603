/*
 * Holds the player's score in an anti-cheat ObscuredInt and mirrors every change to the score
 * view. Zenject calls Initialize, which registers the score event handlers and shows the starting
 * score, and Dispose, which unregisters them.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Zenject;
using Digger.Score.EventHandlers;

namespace Digger.Score
{
    public class ScoreController : IInitializable, IDisposable
    {
        private readonly ScoreView _view;
        private ObscuredInt _score = 0;

        public ScoreController(ScoreView view)
        {
            _view = view;
        }

        public int Score
        {
            get { return (int)_score; }
        }

        public void Initialize()
        {
            EventSubscriptions.Add<IncreaseScore>();
            EventSubscriptions.Add<AnimateScoreItem>();
            _view.SetScore((int)_score);
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<IncreaseScore>();
            EventSubscriptions.Remove<AnimateScoreItem>();
        }

        public void AddScore(int value)
        {
            // AddScore adds onto the current total, while SetScore replaces it; both push the
            // result to the view.
            _score += value;
            _view.SetScore((int)_score);
        }

        public void SetScore(int value)
        {
            _score = value;
            _view.SetScore((int)_score);
        }
    }
}
