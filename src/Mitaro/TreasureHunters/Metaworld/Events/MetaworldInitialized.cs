/*
 * Data-free event published once the metaworld map controller finishes its setup.
 */
namespace Mitaro.TreasureHunters.Metaworld.Events
{
    public class MetaworldInitialized
    {
        public MetaworldInitialized() {}
    }
}
