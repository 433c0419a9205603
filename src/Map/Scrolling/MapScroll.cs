using Map.SeasonsSwitching;
using Map.SeasonsSwitching.Signals;
using Utils;
using Zenject;

// The map's scroll (no file of the project held it), written from its caller, LevelsManager: SwitchSeason moves
// the map one season on at the top border (one back at the bottom, never below the first), keeps it in
// MapModel.CurrentSeason and fires SeasonHasBeenSwitched; IsSwitchingSeason holds while it does.
namespace Map.Scrolling
{
	using MapModel = Models.Roots.Players.Scenes.Map.MapModel;

	public class MapScroll : MonoBeh
	{
		[Inject] private readonly MapModel _mapModel;
		[Inject] private readonly SeasonHasBeenSwitched _seasonHasBeenSwitched;

		public bool IsSwitchingSeason { get; private set; }

		public void SwitchSeason(ScrollBorder scrollBorder)
		{
			int fromSeason = _mapModel.CurrentSeason;
			int toSeason = scrollBorder == ScrollBorder.Top ? fromSeason + 1 : fromSeason - 1;

			if (IsSwitchingSeason || toSeason < 0)
			{
				return;
			}

			IsSwitchingSeason = true;
			_mapModel.CurrentSeason = toSeason;
			_seasonHasBeenSwitched.Fire(fromSeason, toSeason, SeasonSwitchingReason.Scrolling);
			IsSwitchingSeason = false;
		}
	}
}
