/*
 * Sets the state of every level marker in one season from the opened progress, and turns accepted
 * marker clicks into LevelClicked events. Initialize and Dispose add and remove the
 * HandleLevelClick subscription. InitializeLevels must run before any click, because LevelClick
 * reads the stored season.
 */
using Mitaro.TreasureHunters.Map.Levels.EventHandlers;
using Mitaro.TreasureHunters.Map.Levels.Events;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public class LevelsController : BaseLevelsController
	{
		private LevelsParams _params;
		public LevelsController(LevelsView view) : base(view)
		{
		}

		public override void Initialize()
		{
			EventSubscriptions.Add<HandleLevelClick>();
		}

		public override void Dispose()
		{
			EventSubscriptions.Remove<HandleLevelClick>();
		}

		public override void InitializeLevels(BaseLevelsParams @params)
		{
			// The argument must be LevelsParams; any other type gives null here.
			_params = @params as LevelsParams;

			var openedState = UserDataHolder.GetOpenedLevel();

			if (_params.Season < openedState.OpenedSeason)
			{
				InitializeLevels(LevelState.Available);
			}
			else if (_params.Season > openedState.OpenedSeason)
			{
				InitializeLevels(LevelState.Unavailable);
			}
			else
			{
				// In the opened season with opened level 3, indices 0 to 2 are Available, 3 is
				// Current and the rest are Unavailable.
				for (int i = 0; i < _view.Levels.Count; i++)
				{
					LevelState levelState = LevelState.Unavailable;
					if (i < openedState.OpenedLevel)
					{
						levelState = LevelState.Available;
					}
					else if (i > openedState.OpenedLevel)
					{
						levelState = LevelState.Unavailable;
					}
					else
					{
						levelState = LevelState.Current;
					}
					_view.Levels[i].LevelController.Initialize(new LevelParams(_params.Season, i, levelState, LevelClick,
						LevelDown));
				}
			}
		}

		protected override sealed void InitializeLevels(LevelState levelState)
		{
			for (int i = 0; i < _view.Levels.Count; i++)
			{
				// Relies on _params being set by the public overload first.
				_view.Levels[i].LevelController.Initialize(new LevelParams(_params.Season, i, levelState, LevelClick,
					LevelDown));
			}
		}

		protected override sealed void LevelClick(int level)
		{
			if(IsLevelClickAvailable)
			{
				EventPublisher.Publish(new LevelClicked(_params.Season, level));
			}
		}
	}
}
