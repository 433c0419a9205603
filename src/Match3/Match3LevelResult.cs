/*
 * Holds the outcome of one played level: win flags, score, stars and level info, with a text form
 * that leaves out the level info.
 */
using Match3.Worlds.LevelInfo;


namespace Match3
{
    public class Match3LevelResult
    {
        public bool IsWin;
        public bool IsFirstWin;
        public int Score;
        public int Stars;
        public ILevelInfo LevelInfo;


        public override string ToString()
        {
            return $"IsWin: {IsWin}, IsFirstWin: {IsFirstWin}, Score: {Score}, Stars: {Stars}";
        }
    }
}
