/*
 * Pool that creates 81 SuperLongFireball instances in Start.
 */
namespace Game_Legacy
{
    public class SuperLongFireballPool : BasePool<SuperLongFireball>
    {
        private void Start()
        {
            for (var i = 0; i < 81; i++)
            {
                CreateInstance();
            }
        }
    }
}
