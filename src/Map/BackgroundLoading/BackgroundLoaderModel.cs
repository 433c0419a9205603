/*
 * Settings for BackgroundLoader: bundle base address, seasons shipped in the build, fallback
 * season.
 */
namespace Map.BackgroundLoading
{
    public class BackgroundLoaderModel
    {
        public string BundlesUrl = "https://bundles.example/treasure_hunters_map_levels";
        public int SeasonsCountInBuild = 5;
        public int DefaultBackgroundSeason = 2;
    }
}
