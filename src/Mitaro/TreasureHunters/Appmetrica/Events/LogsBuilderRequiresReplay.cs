/*
 * Event carrying the log builder that a handler should add replay data to.
 */
namespace Mitaro.TreasureHunters.Appmetrica.Events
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
