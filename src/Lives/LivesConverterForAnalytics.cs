// The game's own code, written from its callers: the analytics event fillers (AnalyticsEventFiller,
// MainAnalyticsEventFiller, NorneRioAnalyticsEventFiller) take it by injection and read
// GetLivesCount() for the balance_attempts field.

namespace Lives
{
    /// <summary>
    /// Gives analytics the player's lives balance, read from the lives controller.
    /// </summary>
    public class LivesConverterForAnalytics
    {
        private readonly ILivesController _livesController;

        public LivesConverterForAnalytics(ILivesController livesController)
        {
            _livesController = livesController;
        }

        public int GetLivesCount()
        {
            return _livesController.GetLivesCount();
        }
    }
}
