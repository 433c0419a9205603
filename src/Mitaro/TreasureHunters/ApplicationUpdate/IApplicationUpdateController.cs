/*
 * Contract for checking for a newer app build and sending the player to the store. The read-only
 * properties report whether an update exists, the current and new version strings and the change
 * text; TryToGetDataFromServer is the member that names a server request, and OpenMarket records
 * where the request came from.
 */
namespace Mitaro.TreasureHunters.ApplicationUpdate
{
    public enum ApplicationUpdateCallReason
    {
        FromMenuWindow,
        FromMapWindow,
        FromMapButton,
        /// <summary>
        /// None = 3 is declared last, so default(ApplicationUpdateCallReason) is FromMenuWindow
        /// (0), not None.
        /// </summary>
        None,
    }

    public interface IApplicationUpdateController
    {
        bool IsUpdateAvailable { get; }

        string CurrentVersion { get; }

        string NewVersion { get; }

        string ChangesMessage { get; }

        bool IsApplicationUpdateWindowAvailable { get; }

        void TryToGetDataFromServer();

        void OpenMarket(ApplicationUpdateCallReason callReason);

        void SendEventIfUpdatedFromApplication();

        void ResetSavedMarketData();

        void WriteLastShowTimeForUpdateWindow();

        void IncreaseAutoShowsCount();
    }
}
