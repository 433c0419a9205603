/*
 * Reports update availability, versions and window state through read-only properties, and acts
 * only through void methods. ApplicationUpdateCallReason records where an update was started.
 */
namespace ApplicationUpdate
{
    public enum ApplicationUpdateCallReason
    {
        FromMenuWindow,
        FromMapWindow,
        FromMapButton,
        /// <summary>
        /// None is 3, not 0, so a default-initialized value reads as FromMenuWindow.
        /// </summary>
        None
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
