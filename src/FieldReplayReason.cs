/// <summary>
/// Five field replay reasons; FromMap is 0 and the default value.
/// </summary>
public enum FieldReplayReason
{
	FromMap,
	MovesEnd,
	TimeEnd,
	LoseGame,
	LevelExit
}
