namespace Digger
{
    /// <summary>
    /// The game's own code, written from its callers: the kinds of object a digger cell holds.
    /// The names also name the prefabs (Resources/Objects/&lt;ObjectType&gt;Prefab).
    /// </summary>
    public enum ObjectType
    {
        Block,
        InvulnerableBlock,
        Treasure,
        Booster,
        StoneEater
    }
}
