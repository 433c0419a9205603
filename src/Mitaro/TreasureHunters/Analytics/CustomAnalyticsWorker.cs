/*
 * Points the shared EventTracker singleton at fixed tracker endpoints when the worker is built,
 * then forwards each analytics event to it as a JSON string.
 */
namespace Mitaro.TreasureHunters.Analytics {
    public class CustomAnalyticsWorker: IAnalyticsWorker {
        public CustomAnalyticsWorker(CustomWorkerAnalyticsInitData data) {
            var configuration = new MobileEventTracker.Configuration(
                "1.0",
                0,
                10,
                true,
                "http://um2.tracker.example/packet",
                "http://um2.tracker.example/in",
                false
            ) {PacketUrl = "http://um2.tracker.example/packet"};
            configuration.SingleUrl = "http://um2.tracker.example/in";
            configuration.SessionDuration = 10;
            configuration.MaxPackageSize = 10;
            configuration.UseSyncWebRequests = false;
            configuration.IsDebug = false;

            // Writes the process-wide tracker configuration, so building another worker replaces
            // whatever configuration was set before.
            EventTracker.Instance.Configuration = configuration;
        }

        public void SendObject(IAnalyticsEvent @object) {
            // Relies on the configuration applied in the constructor; each event turns itself into
            // JSON before sending.
            EventTracker.Instance.Send(@object.ToJsonString());
        }
    }
}
