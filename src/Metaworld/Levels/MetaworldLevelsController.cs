/*
 * Sets each metaworld level node's state from the player's opened level and turns node clicks into
 * LevelClicked events. Initialize and Dispose add and remove the HandleLevelClick subscription
 * that consumes those events.
 */
using Map.Levels;
using Metaworld.EventHandlers;
using Map;

namespace Metaworld.Levels
{
	public class MetaworldLevelsController : BaseLevelsController
	{
		private readonly IMetaworldController _metaworldController;

		public MetaworldLevelsController(LevelsView view, IMetaworldController metaworldController) : base(view)
		{
			_metaworldController = metaworldController;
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
			OpenedLevelData metaworldOpenedLevel = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
			
			// Example: with OpenedLevel 2, nodes 0 and 1 are Available, node 2 is Current, and
			// node 3 onward are Unavailable. The @params argument is not read, so null is
			// accepted.
			for (int i = 0; i < _view.Levels.Count; i++)
			{
				LevelState levelState = LevelState.Unavailable;
				
				if (i < metaworldOpenedLevel.OpenedLevel)
				{
					levelState = LevelState.Available;
				}
				else if (i > metaworldOpenedLevel.OpenedLevel)
				{
					levelState = LevelState.Unavailable;
				}
				else
				{
					levelState = LevelState.Current;
				}
				
				_view.Levels[i].LevelController.Initialize(new BaseLevelParams(i, levelState, LevelClick, LevelDown));
			}
		}

		/// <summary>
		/// Gives every node the same state, ignoring the player's progress.
		/// </summary>
		protected override void InitializeLevels(LevelState levelState)
		{
			for (int i = 0; i < _view.Levels.Count; i++)
			{
				_view.Levels[i].LevelController.Initialize(new BaseLevelParams(i, levelState, LevelClick, LevelDown));
			}
		}

		protected override void LevelClick(int level)
		{
			// Clicks are silently dropped while IsLevelClickAvailable is false.
			if (IsLevelClickAvailable)
				EventPublisher.Publish(new Events.LevelClicked(level));
		}
	}
}
