/*
 * Pool of LineExplosion instances, using BasePool's behaviour unchanged.
 */
namespace Game
{
    public class LineExplosionPool : BasePool<LineExplosion>
    {
    }
}
