namespace Metaworld
{
    /// <summary>
    /// The game's own code, written from its callers: the contract MetaworldMapController is bound
    /// under; nothing calls a member of it.
    /// </summary>
    public interface IMetaworldMapController
    {
    }
}
