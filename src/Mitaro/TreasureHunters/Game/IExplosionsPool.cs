/*
 * Pool of explosion effects: CreateExplosion for an item, ReleaseExplosion returns one.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface IExplosionsPool
    {
        void CreateExplosion(BaseItem item);
        void ReleaseExplosion(ItemExplosion explosion);
    }
}
