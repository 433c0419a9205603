/*
 * Builds error reports and sends them to AppMetrica through static methods. The constructor stores
 * the history and scenes controllers in static fields, so the static calls depend on Zenject
 * having created this object first. While initialized, it subscribes WriteReplayToLogsBuilder,
 * which answers the replay request that GetLogBuilder publishes during the game scene.
 */
using History;
using Scenes;
using Zenject;
using System;
using Appmetrica.EventHandlers;
using Appmetrica.Events;

namespace Appmetrica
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
            EventSubscriptions.Add<WriteReplayToLogsBuilder>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<WriteReplayToLogsBuilder>();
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

        public static void SendError(string header, Exception e, bool addHistory = true)
        {
            // The header becomes the condition, and the message and stack trace are joined with a
            // newline into the stack-trace text.
            ExceptionLogBuilder logBuilder = GetLogBuilder(header, string.Format("{0}\n{1}", e.Message, e.StackTrace), addHistory);
            AppMetrica.Instance.ReportError(logBuilder.Condition, logBuilder.EnchancedStackTrace);
        }

        public static ExceptionLogBuilder GetLogBuilder(string condition, string stackTrace, bool addHistory = true)
        {
            var logBuilder = new ExceptionLogBuilder(condition, stackTrace);
            if (addHistory)
            {
                logBuilder.AddHistory(_historyController.GetCompressedHistory());
            }
            // A replay is requested only in SceneId.Game. Handlers receive this same builder
            // instance and add the replay to it directly.
            if (_scenesController.CurrentScene == SceneId.Game)
            {
                EventPublisher.Publish(new LogsBuilderRequiresReplay(logBuilder));
            }
            return logBuilder;
        }
    }
}
