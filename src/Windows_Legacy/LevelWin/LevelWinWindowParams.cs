/*
 * Carries the level result that the win window checks for the rate prompt.
 */
namespace Windows_Legacy.LevelWin 
{
    public class LevelWinWindowParams : BaseWindowParams
    {
        public LevelResult Result;
        
        public LevelWinWindowParams(LevelResult result)
        {
            Result = result;
        }
    }
}
