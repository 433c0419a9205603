/*
 * Handles CloudsArrowClicked by asking the map mover to switch to the season after the current
 * one.
 */
using Mitaro.TreasureHunters.Map.Clouds.Events;
using Mitaro.TreasureHunters.Map.MapMoving;

namespace Mitaro.TreasureHunters.Map.Clouds.EventHandlers
{
	public class SwitchSeason : IEventHandler<CloudsArrowClicked>
	{
		private readonly IMapMover _mapMover;
		private readonly IMapModel _mapModel;

		public SwitchSeason(IMapMover mapMover, IMapModel mapModel)
		{
			_mapMover = mapMover;
			_mapModel = mapModel;
		}

		public void Handle(CloudsArrowClicked eventMessage)
		{
			// A click during a running season change is dropped, so clicks cannot queue extra
			// switches.
			if (!_mapMover.IsSeasonChanging)
			{
				_mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
			}
		}
	}
}
