/*
 * Pool that creates ten SquareExplosion instances in Start.
 */
namespace Game_Legacy
{
    public class SquareExplosionPool : BasePool<SquareExplosion>
    {
        private void Start()
        {
            for (var i = 0; i < 10; i++)
            {
                CreateInstance();
            }
        }
    }
}
