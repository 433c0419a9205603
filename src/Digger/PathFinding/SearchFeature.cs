namespace Digger.PathFinding
{
    /// <summary>
    /// The game's own code, written from its callers: Default walks only through cells without
    /// objects; OnlyBlocks also walks through cells whose objects are not blocks.
    /// </summary>
    public enum SearchFeature
    {
        Default,
        OnlyBlocks
    }
}
