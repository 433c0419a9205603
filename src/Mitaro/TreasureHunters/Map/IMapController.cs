/*
 * Sets the season, refreshes the map (isSetupMapMover defaults to true) and resets last-played
 * data.
 */
namespace Mitaro.TreasureHunters.Map {
	public interface IMapController {
		void SetSeason (int season);
		void UpdateMap (bool isSetupMapMover = true);
		void ResetLastPlayedLevelData ();
	}
}
