/*
 * Joins the queued actions, oldest first, with " -> " between them and compresses the resulting
 * text.
 */
namespace History
{
    public class HistoryBuilder
    {
        private HistoryQueue<ActionData> _queue;

        public HistoryBuilder(HistoryQueue<ActionData> queue)
        {
            _queue = queue;
        }

        public override string ToString()
        {
            string result = string.Empty;
            foreach (var item in _queue)
            {
                result += item.ToString();
                result += " -> ";
            }
            // Drops the final separator, which is 4 characters long: "A -> B -> " becomes "A ->
            // B". An empty queue stays an empty string.
            if (result.Length >= 4)
            {
                result = result.Remove(result.Length - 4);
            }
            return result;
        }

        public string Compress()
        {
            return StringCompressor.Compress(this.ToString());
        }
    }
}
