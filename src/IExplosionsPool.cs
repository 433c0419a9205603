/*
 * Explosion pool: one explosion is created per item and released back after use.
 */
using Game;
public interface IExplosionsPool
{
	void CreateExplosion(BaseItem item);

	void ReleaseExplosion(ItemExplosion explosion);
}
