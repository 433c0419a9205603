// The game's own code, written from RemoteLevelLoadingController: the download of newer levels
// from the game's server.
public interface IRemoteLevelLoadingController
{
    /// <summary>
    /// Refreshes the levels when the last check is a day old.
    /// </summary>
    void CheckLevels();

    void RefreshLevels();
}
