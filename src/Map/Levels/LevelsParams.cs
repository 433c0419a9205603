/*
 * Parameters for LevelsController.InitializeLevels, carrying only the season to lay out.
 */
namespace Map.Levels
{
    public class LevelsParams : BaseLevelsParams
    {
        public LevelsParams(int season)
        {
            Season = season;
        }

        public int Season { get; private set; }
    }
}
