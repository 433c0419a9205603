/*
 * Declares map control: set a season, update the map (mover setup stays on unless false is passed)
 * and reset last-played data.
 */
namespace Map
{
	public interface IMapController
	{
		void SetSeason(int season);

		void UpdateMap(bool isSetupMapMover = true);

		void ResetLastPlayedLevelData();
	}
}
