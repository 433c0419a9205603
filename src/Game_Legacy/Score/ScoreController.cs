/*
 * Holds the level's score and turns cleared items into points. Initialize reads the scene params
 * and the level from the field generator, initializes the progress bar with the star thresholds,
 * and sets Score to 0. Points arrive through TryToCompleteTaskSignal or direct calls to
 * AddPointsForItem and AddPointsForMove. All of them go through the Score setter, which publishes
 * a bronze-score event when the first threshold is crossed and then fires ScoreChangedSignal with
 * the old and new values. Per-item points come from ScoreConstants lookups keyed by item id, super
 * id, tile-color task and cat type.
 */
using System;
using System.Linq;
using Game_Legacy.Score.Signals;
using Prefs;
using Scenes;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Scores;
using Scenes.Match3.Tasks;
using Scenes_Legacy;
using Game_Legacy.Tasks.Events;
using Game_Legacy.FieldGeneration;
using Game_Legacy.GameField.Signals;
using Match3.Models.Seasons.Levels;
using Scenes.Match3.Items;
using Zenject;

namespace Game_Legacy.Score
{
    public class ScoreController : IScoreController, IInitializable, IDisposable
    {
        public int Score
        {
            get => _score;
            set
            {
                // The old value is captured before assignment so the signal can carry both;
                // listeners such as ProgressBar compare the pair to detect threshold crossings.
                var lastScore = _score;
                // Publishes only on the crossing from below, so later increases above the
                // threshold don't repeat it. This reads _levelModel, so the setter must not run
                // before Initialize.
                if (_score < _levelModel.Stars.FirstStarScore && value >= _levelModel.Stars.FirstStarScore)
                {
                    EventPublisher.Publish(new UserGetBronzeScore());
                }
                
                _score = value;
                _scoreChangedSignal.Fire(lastScore, _score);
            }
        }

        public ScoreMode ScoreMode { get; set; }

        private readonly FieldGenerator _fieldGenerator;
        private readonly IProgressBar _progressBar;
        private readonly ScoreChangedSignal _scoreChangedSignal;
        private readonly PointsAddedForItemSignal _pointsAddedForItemSignal;

        private TryToCompleteTaskSignal _tryToCompleteTaskSignal;
        
        private GameParams _gameParams;
        private LevelModel _levelModel;
        private ObscuredInt _score = 0;
        
        public ScoreController(FieldGenerator fieldGenerator, IProgressBar progressBar,
            ScoreChangedSignal scoreChangedSignal, PointsAddedForItemSignal pointsAddedForItemSignal,
            TryToCompleteTaskSignal tryToCompleteTaskSignal)
        {
            _fieldGenerator = fieldGenerator;
            _progressBar = progressBar;
            _scoreChangedSignal = scoreChangedSignal;
            _pointsAddedForItemSignal = pointsAddedForItemSignal;
            _tryToCompleteTaskSignal = tryToCompleteTaskSignal;
        }

        public void Initialize()
        {
            _tryToCompleteTaskSignal += OnTryToCompleteTaskItem;
            
            _gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            _levelModel = _fieldGenerator.Level;
            
            _progressBar.Initialize(_gameParams, _levelModel.Stars);
            // Assigning through the property fires the signal with (0, 0), which makes the bar
            // draw its starting state.
            Score = 0;
        }

        public void Dispose()
        {
            _tryToCompleteTaskSignal -= OnTryToCompleteTaskItem;
        }

        public void AddPointsForItem(BaseItem item)
        {
            // In MovesToScore mode item clears add nothing; AddPointsForMove has no such check.
            if (ScoreMode == ScoreMode.MovesToScore)
            {
                return;
            }
            
            var points = GetPointsForItem(item);
            if (_gameParams.IsX2Mode)
            {
                // Doubling comes after the lookup, so a tile worth 50 adds 100 in x2 mode.
                points *= 2;
            }
            
            // The setter runs even for zero points, so listeners get a change with equal old and
            // new values.
            Score += points;

            // Floating digits are requested only for items that actually scored.
            if (points != 0)
            {
                _pointsAddedForItemSignal.Fire(points, item);
            }
        }

        public void AddPointsForMove()
        {
            // A fixed 5000 per call, not doubled in x2 mode.
            var points = 5000;
            Score += points;
        }
        
        private void OnTryToCompleteTaskItem(BaseItem item)
        {
            AddPointsForItem(item);
        }

        private int GetPointsForItem(BaseItem item)
        {
            // Each First call below throws InvalidOperationException when ScoreConstants has no
            // matching entry for the item.
            var scores = ScoreConstants.Scores;
            switch (item.ItemId)
            {
                case ItemId.Tile:
                    var tileScore = scores.First(s => s.ItemId == ItemId.Tile);
                    var superId = item.GetSuperableProperty().SuperId;
                    if (superId != SuperId.None)
                    {
                        // A super tile scores from the SuperScores dictionary; a super id missing
                        // from it throws KeyNotFoundException.
                        return tileScore.SuperScores[superId];
                    }
                    else
                    {
                        // A tile whose color names the SubType of a Tile task earns
                        // PointsIfInTask, unless that entry is -1, in which case plain Points is
                        // used.
                        var lvlTaskContainsCurrentTileColor = _levelModel.Tasks.LevelTasks.Any(t => t.TaskId == TaskId.Tile && t.SubType == item.GetColorableProperty().Color.ToString());
                        if (lvlTaskContainsCurrentTileColor && tileScore.PointsIfInTask != -1)
                        {
                            return tileScore.PointsIfInTask;
                        }
                        
                        return tileScore.Points;
                    }
                // Bomb and Owl share this path; each looks up the entry for its own item id.
                case ItemId.Bomb:
                case ItemId.Owl:
                    var bombScore = scores.First(s => s.ItemId == item.ItemId);
                    var bombSuperId = item.GetSuperableProperty().SuperId;
                    if (bombSuperId != SuperId.None)
                    {
                        return bombScore.SuperScores[bombSuperId];
                    }
                    else
                    {
                        return bombScore.Points;
                    }
                case ItemId.Cat:
                    // Cats are matched by the name of their CatType against SubType; this assumes
                    // every item with ItemId.Cat is a Cat instance.
                    var catScore = scores.First(s => s.ItemId == ItemId.Cat && s.SubType == (item as Cat).CatType.ToString());
                    return catScore.Points;
                default:
                    var score = scores.First(s => s.ItemId == item.ItemId);
                    return score.Points;
            }
        }
    }
}
