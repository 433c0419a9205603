/*
 * Explosion pool: creates one for a BaseItem and takes an ItemExplosion back.
 */
namespace Game_Legacy
{
    public interface IExplosionsPool
    {
        void CreateExplosion(BaseItem item);
        void ReleaseExplosion(ItemExplosion explosion);
    }
}
