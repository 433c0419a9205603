/*
 * Holds the season the map shows; any value outside zero to MAX_SEASON_NUMBER - 1 is dropped.
 */
namespace Mitaro.TreasureHunters.Map
{
    public class MapModel : IMapModel
    {
        private int _currentSeason;

        public int CurrentSeason
        {
            get { return _currentSeason; }
            set
            {
                if(value < 0 || value >= Parameters.MAX_SEASON_NUMBER)
                    return;

                _currentSeason = value;
            }
        }
    }
}
