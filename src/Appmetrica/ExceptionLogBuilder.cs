// The game's own code, written from its callers: AppmetricaLogsManager builds one per reported
// error, WriteReplayToLogsBuilder adds the replay, and the report sends Condition and
// EnchancedStackTrace.
using System.Text;

namespace Appmetrica
{
    /// <summary>
    /// An error report: the condition, and the stack trace followed by the player's compressed
    /// action history and, in the game scene, the compressed replay.
    /// </summary>
    public class ExceptionLogBuilder
    {
        public readonly string Condition;

        private readonly string _stackTrace;
        private string _history;
        private string _replay;

        public ExceptionLogBuilder(string condition, string stackTrace)
        {
            Condition = condition;
            _stackTrace = stackTrace;
        }

        public string EnchancedStackTrace
        {
            get
            {
                var result = new StringBuilder(_stackTrace);
                if (_history != null)
                {
                    result.Append("\nHistory: ").Append(_history);
                }
                if (_replay != null)
                {
                    result.Append("\nReplay: ").Append(_replay);
                }
                return result.ToString();
            }
        }

        public void AddHistory(string history)
        {
            _history = history;
        }

        public void AddReplay(string replay)
        {
            _replay = replay;
        }
    }
}
