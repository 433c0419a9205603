/*
 * An event without data that OpenMetaworld handles.
 */
namespace Mitaro.TreasureHunters.Map.Metaworld.Events
{
    public class MetaworldButtonClicked
    {
        public MetaworldButtonClicked() {}
    }
}
