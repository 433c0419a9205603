/*
 * Holds the level score and converts destroyed items and leftover moves into points. Initialize
 * loads the game params and the level task, initializes the bound progress bar, and sets the score
 * to 0. Every change goes through the Score setter. It publishes the task-completion events when a
 * threshold is first crossed on Metaworld or MetaworldV2 levels, then fires ScoreChangedSignal
 * with the old and new values. Item points come from CheckTaskSignal or from direct calls. They
 * are doubled in X2 mode, and any non-zero award also fires PointsAddedForItemSignal for the
 * floating digits.
 */
using ColoredLevelTarget = LevelTarget;
using System.Linq;
using Game.Field.Signals;
using Game.Generation;
using Game.Score.Signals;
using Game.Task;
using Medallions.Data;
using Metaworld;
using Zenject;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Score {
    public class ScoreController : IScoreController, IInitializable, System.IDisposable {
        private readonly FieldGenerator _fieldGenerator;
        private readonly Scenes.SceneParamsHolder _sceneParamsHolder;
        private readonly ITaskModel _taskModel;
        private readonly IProgressBar _progressBar;
        private readonly ScoreChangedSignal.Trigger _scoreChangedSignal;
        private readonly ScoreView _view;
        private readonly PointsAddedForItemSignal.Trigger _pointsAddedForItemSignal;
        private readonly IMetaworldController _metaworldController;
        private readonly CheckTaskSignal _checkTaskSignal;

        private TaskData _task;
        private GameParams _gameParams;

        /// <summary>
        /// Stored as an ObscuredInt from the anti-cheat library and cast to int where it is
        /// compared.
        /// </summary>
        private ObscuredInt _score = 0;
        public int Score {
            get {
                return _score;
            }
            set {
                var lastScore = _score;
                // The event is published only when the score moves from below gold to gold or
                // above, so later increases do not publish it again.
                if (_gameParams.LevelType == LevelType.Metaworld && (int) _score < _task.Gold && value >= _task.Gold) {
                    EventPublisher.Publish (new Task.Events.UserGetThreeStars());
                }
                if (_gameParams.LevelType == LevelType.MetaworldV2 && (int) _score < _task.Bronze && value >= _task.Bronze) {
                    EventPublisher.Publish (new Task.Events.UserGetBronzeScore());
                }
                _score = value;
                // The signal fires after assignment, with the old value captured first, so
                // listeners get both the previous and the new score.
                _scoreChangedSignal.Fire(lastScore, _score);
            }
        }

        public TaskData TaskData {
            get {
                return _task;
            }
        }

        public ScoreController(FieldGenerator fieldGenerator,
            Scenes.SceneParamsHolder sceneParamsHolder,
            ITaskModel taskModel,
            IProgressBar progressBar,
            ScoreChangedSignal.Trigger scoreChangedSignal,
            ScoreView view,
            PointsAddedForItemSignal.Trigger pointsAddedForItemSignal,
            IMetaworldController metaworldController,
            CheckTaskSignal checkTaskSignal
        ) {
            _fieldGenerator = fieldGenerator;
            _sceneParamsHolder = sceneParamsHolder;
            _taskModel = taskModel;
            _progressBar = progressBar;
            _scoreChangedSignal = scoreChangedSignal;
            _view = view;
            _pointsAddedForItemSignal = pointsAddedForItemSignal;
            _metaworldController = metaworldController;
            _checkTaskSignal = checkTaskSignal;
        }

        /// <summary>
        /// Params and task must be set before the score is reset, because the Score setter reads
        /// both.
        /// </summary>
        public void Initialize() {
            _checkTaskSignal.Event += OnCheckTaskItem;
            _gameParams = _sceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Game);
            _task = _fieldGenerator.LevelData.Task;
            _progressBar.Initialize(_gameParams, _task);

            // Assigning zero fires ScoreChangedSignal with (0, 0), which draws the progress bar at
            // its empty position.
            Score = 0;
        }

        public void Dispose() {
            _checkTaskSignal.Event -= OnCheckTaskItem;
        }

        public void AddPointsForItem(BaseItem item) {
            int points = GetPointsForItem(item);
            // In X2 mode the points are doubled. For example, a simple bomb worth 500 becomes
            // 1000.
            if (_gameParams.IsX2Mode) {
                points *= 2;
            }
            Score += points; 
            // A zero award still passes through the Score setter and fires ScoreChangedSignal, but
            // no floating digits are shown.
            if (points != 0) {
                _pointsAddedForItemSignal.Fire(points, item);
            }
        }

        public void AddPointsForMove() {
            // Each call adds a flat 5000 points.
            var points = 5000;
            Score += points;
        }

        /// <summary>
        /// Items reported without the checkScore flag earn no points.
        /// </summary>
        private void OnCheckTaskItem(BaseItem item, bool checkScore) {
            if (checkScore) {
                AddPointsForItem(item);
            }
        }

        private int GetPointsForItem(BaseItem item) {
            switch (item.ItemType) {
                case ItemType.Tile:
                    // These are active tile targets: Tile tasks with quantity left whose color
                    // matches the item's color.
                    var tileTargets = _taskModel.CurrentTargets.Where((target) => {
                        return target.Type == TaskType.Tile
                               && target.Quantity > 0
                               && (target as ColoredLevelTarget).Color == item.GetColorableProperty().Color;
                    }).ToList();
                    var isAnySuperTileTargetActive = tileTargets.Count > 0;
                    var superable = item.GetSuperableProperty();
                    // A tile earns 300 when a matching tile target is active and the tile is not
                    // SuperLong. Otherwise it is priced by super type with a base of 10. For
                    // example, a simple red tile with an open red target gives 300, without one it
                    // gives 10, and a LongVertical tile without one gives 100.
                    var isSuperTile = isAnySuperTileTargetActive && superable.SuperType != SuperType.SuperLong;
                    return isSuperTile ? 300 : GetPointsForSuperType(superable.SuperType, 10);
                case ItemType.Cat:
                    var cat = item as Cat;
                    // Silver cats give 500 and gold cats give 1000. Any other cat type gives 0.
                    switch (cat.CatData.CatType) {
                        case CatType.Silver:
                            return 500;
                        case CatType.Gold:
                            return 1000;
                    }
                    return 0;
                case ItemType.Chest:
                    return 0;
                case ItemType.Plate:
                    return 1000;
                case ItemType.Owl:
                    superable = item.GetSuperableProperty();
                    return GetPointsForSuperType(superable.SuperType, 1000);
                case ItemType.DownItem:
                    return 5000;
                case ItemType.Totem:
                    return 5000;
                case ItemType.Bug:
                    return 2000;  
                case ItemType.Rune:
                    return 1000;
                case ItemType.Bomb:
                    superable = item.GetSuperableProperty();
                    return GetPointsForSuperType(superable.SuperType, 500);  
                case ItemType.Spirit:
                    return 3000;
                case ItemType.Medallion:
                    return 200;
                case ItemType.Sand:
                    return 200;
                case ItemType.Clover:
                    return 100;
                case ItemType.Parrot:
                    return 2000;
                case ItemType.Sphere:
                    return 1000;
                case ItemType.Dragon:
                    return 200;
                case ItemType.Treasure:
                    return 1000;
            }
            // Item types not listed above are logged as errors and give no points.
            UnityEngine.Debug.LogError("No implementation for " + item.ItemType);
            return 0;
        }

        /// <summary>
        /// Simple items get the caller's base value, line and cross types get 100, SuperLong gets
        /// 500, and any other super type gets 0.
        /// </summary>
        private int GetPointsForSuperType(SuperType superType, int pointsForSimpleSuperType) {
            switch (superType) {
                case SuperType.Simple:
                    return pointsForSimpleSuperType;
                case SuperType.LongHorizontal:
                case SuperType.LongVertical:
                case SuperType.Cross:
                    return 100;
                case SuperType.SuperLong:
                    return 500;
            }
            return 0;
        }
    }
}
