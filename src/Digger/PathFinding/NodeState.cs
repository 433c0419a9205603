namespace Digger.PathFinding
{
    /// <summary>
    /// The game's own code, written from its callers: the state of a node in the path search.
    /// </summary>
    public enum NodeState
    {
        Untested,
        Open,
        Closed
    }
}
