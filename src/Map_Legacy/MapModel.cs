/*
 * Holds the current season, ignoring any value outside 0 to 61.
 */
namespace Map_Legacy {
	public class MapModel : IMapModel {
		private int _currentSeason;

		public int CurrentSeason {
			get => _currentSeason;
			set {
				if (value < 0 || value >= 62) {
					return;
				}

				_currentSeason = value;
			}
		}
	}
}
