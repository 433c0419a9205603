/// <summary>
/// A level starts from the map (0) or restarts after a loss or an exit.
/// </summary>
public enum LevelStartCallType
{
	FromMap,
	RestartAfterLose,
	RestartAfterExit
}
