namespace Models.Roots.Players.SeasonsLoading
{
    /// <summary>
    /// The saved node of the seasons loading. The loader that fills it (Match3.SeasonsLoading) is not in the tree,
    /// so no file reads a value of it; it keeps its place in the saved tree.
    /// </summary>
    public class SeasonsLoadingModel : ModelNode
    {
    }
}
