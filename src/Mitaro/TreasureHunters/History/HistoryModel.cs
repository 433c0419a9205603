/*
 * Shared state: a bounded action queue, the cached compressed text, and a dirty flag that starts
 * true.
 */
namespace Mitaro.TreasureHunters.History
{
    public class HistoryModel
    {
        public string CompressedHistoryCache;
        public HistoryQueue<ActionData> Actions = new HistoryQueue<ActionData>();
        public bool IsDirty = true;
    }
}
