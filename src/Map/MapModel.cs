/*
 * Holds the current season index; the setter silently ignores values below 0 or above 50 and keeps
 * the previous value.
 */
namespace Map
{
    public class MapModel : IMapModel
    {
        private int _currentSeason;

        public int CurrentSeason
        {
            get { return _currentSeason; }
            set
            {
                if (value < 0 || value >= 51)
                    return;
                _currentSeason = value;
            }
            
        }
    }
}
