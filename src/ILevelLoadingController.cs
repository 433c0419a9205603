// The game's own code, written from its callers and from LevelLoadingController: the levels
// bundled with the game (or the copy downloaded by RemoteLevelLoadingController).
public interface ILevelLoadingController
{
    string LevelsHash { get; }

    /// <summary>
    /// Takes the levels stored by the last download as the source.
    /// </summary>
    void ChangeSource();

    LevelFieldData GetLevelFieldData(int seasonIndex, int levelIndex, LevelType levelType);

    TaskData GetTaskForLevel(int seasonIndex, int levelIndex, LevelType levelType);
}
