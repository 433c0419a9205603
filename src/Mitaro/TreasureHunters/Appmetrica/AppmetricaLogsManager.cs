/*
 * Builds enriched error reports and sends them to AppMetrica through static SendError methods. The
 * constructor stores its history and scene controllers in static fields, so the static methods
 * work only after the container has created an instance. GetLogBuilder adds compressed history
 * when asked. During the Game scene it also publishes LogsBuilderRequiresReplay, so the
 * WriteReplayToLogsBuilder handler can attach a replay; Initialize subscribes that handler and
 * Dispose removes it.
 */
using System;
using Mitaro.TreasureHunters.Appmetrica.Events;
using Mitaro.TreasureHunters.History;
using Mitaro.TreasureHunters.Scenes;
using Zenject;

namespace Mitaro.TreasureHunters.Appmetrica
{
    public class AppmetricaLogsManager : IInitializable, IDisposable
    {
        private static IHistoryController _historyController;
        private static IScenesController _scenesController;
        
        public AppmetricaLogsManager(IHistoryController historyController, IScenesController scenesController)
        {
            _historyController = historyController;
            _scenesController = scenesController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.WriteReplayToLogsBuilder>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.WriteReplayToLogsBuilder>();
        }

        public static void SendError(string condition, string stackTrace, bool addHistory = true)
        {
            var logBuilder = GetLogBuilder(condition, stackTrace, addHistory);
            AppMetrica.Instance.ReportError(logBuilder.Condition, logBuilder.EnchancedStackTrace);
        }

        public static void SendError(Exception e, bool addHistory = true)
        {
            SendError(e.Message, e.StackTrace, addHistory);
        }

        /// <summary>
        /// The caller's header becomes the condition, and the exception message and stack trace are
        /// joined by a newline into the stack trace text.
        /// </summary>
        public static void SendError(string header, Exception e, bool addHistory = true)
        {
            var logBuilder = GetLogBuilder(header, $"{e.Message}\n{e.StackTrace}", addHistory);
            AppMetrica.Instance.ReportError(logBuilder.Condition, logBuilder.EnchancedStackTrace);
        }

        public static ExceptionLogBuilder GetLogBuilder(string condition, string stackTrace, bool addHistory = true)
        {
            var logBuilder = new ExceptionLogBuilder(condition, stackTrace);

            if (addHistory)
                logBuilder.AddHistory(_historyController.GetCompressedHistory());

            // A replay is requested only in the Game scene; reports from other scenes carry
            // history alone.
            if (_scenesController.CurrentScene == SceneId.Game)
                EventPublisher.Publish(new LogsBuilderRequiresReplay(logBuilder));

            return logBuilder;
        }
    }
}
