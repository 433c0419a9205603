/*
 * Exposes the current season read-only and lists the ways of entering the map.
 */
namespace Map
{
	public interface IMapModel
	{
		int CurrentSeason  { get; }
	}

	public enum MapEntryMode
	{
		None,
		MoveToNextLevelAndStart,
		SwitchToNextSeason,
		MoveToNextLevelButDontStart
	}
}
