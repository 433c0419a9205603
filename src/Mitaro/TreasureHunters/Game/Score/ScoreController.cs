/*
 * Holds the level score and turns cleared items and moves into points. Initialize reads the game
 * params and the level task, passes both to the bound progress bar and sets the score to 0, which
 * fires the first ScoreChangedSignal. It must run before any other Score write, because the setter
 * reads _gameParams and _task. Every Score write fires ScoreChangedSignal with the old and new
 * values. On Metaworld or MetaworldV2 levels, a write also publishes a threshold event when it
 * crosses gold or bronze. Item points come from a fixed table keyed by item type and are doubled
 * in x2 mode.
 */
using System.Linq;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Mechanics;
using Mitaro.TreasureHunters.Game.Score.Signals;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Tutorials;
using Mitaro.TreasureHunters.Tutorials.SubTutorials;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Score
{
	public class ScoreController : IScoreController, IInitializable
	{
		#region Public Fields

		private readonly FieldGenerator _fieldGenerator;
		private readonly SceneParamsRepository _sceneParamsRepository;
		private readonly ITaskModel _taskModel;
		private readonly IProgressBar _progressBar;
		private readonly ScoreChangedSignal.Trigger _scoreChangedSignal;
		private readonly ScoreView _view;
		private readonly PointsAddedForItemSignal.Trigger _pointsAddedForItemSignal;
		private readonly IMetaworldController _metaworldController;
		
		#endregion

		#region Private Fields

		private TaskData _task;
		private GameParams _gameParams;
		/// <summary>
		/// The getter returns this through an implicit conversion to int.
		/// </summary>
		private ObscuredInt _score = 0;

		#endregion

		#region Constructor

		public ScoreController(
			FieldGenerator fieldGenerator,
			SceneParamsRepository sceneParamsRepository,
			ITaskModel taskModel,
			IProgressBar progressBar,
			ScoreChangedSignal.Trigger scoreChangedSignal,
			ScoreView view, PointsAddedForItemSignal.Trigger pointsAddedForItemSignal, IMetaworldController metaworldController)
		{
			_fieldGenerator = fieldGenerator;
			_sceneParamsRepository = sceneParamsRepository;
			_taskModel = taskModel;
			_progressBar = progressBar;
			_scoreChangedSignal = scoreChangedSignal;
			_view = view;
			_pointsAddedForItemSignal = pointsAddedForItemSignal;
			_metaworldController = metaworldController;
		}

		#endregion

		#region Interface implementation

		public void Initialize()
		{
			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
			_task = _fieldGenerator.LevelData.Task;
			_progressBar.Initialize(_gameParams, _task);
			Score = 0;
		}

		public int Score
		{
			get => _score;
			set
			{
				var lastScore = _score;

				// The crossing test compares the value before assignment, so an event is published
				// only by the write that moves the score from below the threshold to at or above
				// it.
				if(_gameParams.LevelType == LevelType.Metaworld && _score < _task.Gold && value >= _task.Gold)
				{
					EventPublisher.Publish(new Task.Events.UserGetThreeStars());
				}
				if(_gameParams.LevelType == LevelType.MetaworldV2 && _score < _task.Bronze && value >= _task.Bronze)
				{
					EventPublisher.Publish(new Task.Events.UserGetBronzeScore());
				}
				_score = value;
				// Listeners receive the previous and new values, e.g. (1200, 1500) after a
				// 300-point tile.
				_scoreChangedSignal.Fire(lastScore, _score); ;
			}
		}

		public TaskData TaskData {
			get { return _task; }
		}

		public void AddPointsForItem(BaseItem item)
		{
			var pointsForItem = GetPointsForItem(item);
			// Example: a main-colour tile worth 300 adds 600 in x2 mode.
			if (_gameParams.IsX2Mode)
			{
				pointsForItem *= 2;
			}
			Score += pointsForItem;
			// Items worth 0, such as chests, still pass through the setter and fire
			// ScoreChangedSignal. They raise no PointsAddedForItemSignal, so no floating digits
			// appear for them.
			if (pointsForItem != 0)
			{
				_pointsAddedForItemSignal.Fire(pointsForItem, item);
			}
		}
		
		public void AddPointsForMove()
		{
			// Adds a flat 5000 per call, which is not doubled in x2 mode and not announced through
			// PointsAddedForItemSignal.
			const int pointsForMove = 5000;
			Score += pointsForMove;
		}

		#endregion

		#region Private methods

		private int GetPointsForItem(BaseItem item)
		{
			switch (item.ItemType)
			{
				case ItemType.Tile:
					// A tile counts toward the main task when any current Tile target still has
					// quantity above zero and matches the tile's colour.
					var tileLevelTargets = _taskModel.CurrentTargets.Where(target => target.Type == TaskType.Tile && target.Quantity > 0 && (target as ColoredLevelTarget).Color == item.GetColorableProperty().Color).ToList();
					var isColorOfMainTask = tileLevelTargets.Count > 0;
					var isSuperLongTile = item.GetSuperableProperty().SuperType == SuperType.SuperLong;
					// A SuperLong tile of a target colour skips the 300 bonus and scores 500
					// through GetPointsForSuperType.
					var isMainColorTile = isColorOfMainTask && !isSuperLongTile;
					if (isMainColorTile)
					{
						return 300;
					}
					// Other tiles score 10 when simple, 100 for line or cross, and 500 for
					// super-long.
					return GetPointsForSuperType(item.GetSuperableProperty().SuperType, 10);

				case ItemType.Cat:
					var cat = item as Cat;
					// Cat types other than Silver and Gold fall through and score 0.
					switch (cat.CatData.CatType)
					{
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
					return GetPointsForSuperType(item.GetSuperableProperty().SuperType, 1000);

				case ItemType.DownItem:
					return 5000;

				case ItemType.Totem:
					return 5000;

				case ItemType.Bug:
					return 2000;

				case ItemType.Rune:
					return 1000;

				case ItemType.Bomb:
					return GetPointsForSuperType(item.GetSuperableProperty().SuperType, 500);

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

				// Unlisted item types log an error and score 0.
				default:
					Debug.LogError("No implementation for " + item.ItemType);
					break;
			}
			return 0;
		}

		/// <summary>
		/// Only Simple uses the caller's base value, which is 10 for tiles, 1000 for owls and 500
		/// for bombs. Line, cross and super-long values are shared by all items, and unknown super
		/// types score 0.
		/// </summary>
		private int GetPointsForSuperType(SuperType superType, int pointsForSimpleSuperType)
		{
			switch (superType)
			{
				case SuperType.Simple:
					return pointsForSimpleSuperType;
				case SuperType.LongHorizontal:
				case SuperType.LongVertical:
				case SuperType.Cross:
					return 100;
				case SuperType.SuperLong:
					return 500;
				default:
					return 0;
			}
		}

		#endregion
	}
}
