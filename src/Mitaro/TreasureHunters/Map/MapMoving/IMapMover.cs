/*
 * Moves the map to a vertical offset, computes its limits, sets up and opens clouds, switches
 * seasons, and reports through IsSeasonChanging while a switch is in progress.
 */
namespace Mitaro.TreasureHunters.Map.MapMoving {
	public interface IMapMover {
		bool IsSeasonChanging { get; }

		void MoveToPosition (float yOffset);
		void CalculateLimits ();
		void InitializeClouds ();
		void SwitchSeason (int targetSeason);
		void OpenClouds ();
	}
}
