/*
 * Plain data describing the outcome of one played level.
 */
using Legacy;

public class LevelResult
{
    public bool IsWin;
    public int Level;
    public int Season;
    public Legacy.LevelType LevelType;
    public int Score;
    public int Stars;
    public bool IsFirstWin;
}
