namespace Digger
{
    /// <summary>
    /// The game's own code, written from its callers: what the ground generator has placed in a
    /// cell. Empty, the default, marks a cell that is still free for generation.
    /// </summary>
    public enum CellTag
    {
        Empty,
        Free,
        Room,
        Tutorial,
        FirstRow,
        LastRow,
        BoostersPattern,
        Wall,
        Tunnel
    }
}
