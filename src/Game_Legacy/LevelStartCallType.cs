/*
 * How a level started: from the map, or as a restart after losing or exiting.
 */
namespace Game_Legacy
{
    public enum LevelStartCallType
    {
        FromMap,
        RestartAfterLose,
        RestartAfterExit
    }
}
