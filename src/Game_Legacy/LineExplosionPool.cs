/*
 * Pool of reusable LineExplosion effects; all pooling behaviour is inherited from BasePool.
 */
namespace Game_Legacy
{
    public class LineExplosionPool : BasePool<LineExplosion>
    {
    }
}
