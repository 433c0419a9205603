/// <summary>
/// None is 0, so a default entry mode is None.
/// </summary>
public enum MapEntryMode
{
	None,
	MoveToNextLevelAndStart,
	SwitchToNextSeason,
	MoveToNextLevelButDontStart
}
