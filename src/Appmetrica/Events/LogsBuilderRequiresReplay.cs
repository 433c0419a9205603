/*
 * Carries the log builder to handlers, which add a replay to it directly.
 */
namespace Appmetrica.Events
{
    public class LogsBuilderRequiresReplay
    {
        public ExceptionLogBuilder LogBuilder;

        public LogsBuilderRequiresReplay(ExceptionLogBuilder logBuilder)
        {
            LogBuilder = logBuilder;
        }
    }
}
