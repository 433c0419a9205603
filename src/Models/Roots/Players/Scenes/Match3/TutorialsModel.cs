namespace Models.Roots.Players.Scenes.Match3
{
    /// <summary>
    /// Whether the level on screen runs a tutorial (set by the tutorials manager when the level starts).
    /// </summary>
    public class TutorialsModel
    {
        public bool IsTutorialAvailable;
    }
}
