namespace Models.Roots.Players.Social
{
    /// <summary>
    /// The saved node of the Google Play Games achievements. The achievements module that fills it is not in the
    /// tree, so no file reads a value of it; it keeps its place in the saved tree and its binding.
    /// </summary>
    public class GpgAchievementsModel : ModelNode
    {
    }
}
