/*
 * Zenject signal carrying the target season as an int.
 */
using Zenject;
using Signal = Map_Legacy.MapMoving.Signals.MapMoverChangedSeason;

namespace Map_Legacy.MapMoving.Signals {
	public class MapMoverChangedSeason : Signal<Signal, int> { }
}
