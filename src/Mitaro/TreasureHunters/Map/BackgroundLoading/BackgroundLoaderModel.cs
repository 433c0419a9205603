/*
 * Settings for BackgroundLoader: the bundle base URL, how many seasons ship in the build, and the
 * fallback background season.
 */
namespace Mitaro.TreasureHunters.Map.BackgroundLoading
{
    public class BackgroundLoaderModel
    {
        public string BundlesUrl = "https://cdn.example/treasure_hunters_map_levels";
        public int SeasonsCountInBuild = 5;
        public int DefaultBackgroundSeason = 2;
    }
}
