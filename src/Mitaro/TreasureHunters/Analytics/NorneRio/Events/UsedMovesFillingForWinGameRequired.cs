/*
 * Wraps a NorneRioAnalyticsEvent in a holder whose public field exposes it unchanged.
 */
namespace Analytics.NorneRio.Events {
    public class UsedMovesFillingForWinGameRequired {

        public NorneRioAnalyticsEvent Event;

        public UsedMovesFillingForWinGameRequired(NorneRioAnalyticsEvent @event) {
            Event = @event;
        }
    }
}
