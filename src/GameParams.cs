/*
 * Parameters for the game scene. FieldGenerator uses Season, Level and LevelType to load the
 * level's field data.
 */
using Data;

public class GameParams : BaseSceneParams
{
    public int Season;
    public int Level;
    public LevelType LevelType;
    public LevelStartCallType CallType;

    public GameParams(int season, int level, LevelType levelType, LevelStartCallType callType)
    {
        Season = season;
        Level = level;
        LevelType = levelType;
        CallType = callType;
    }
}
