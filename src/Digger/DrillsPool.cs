/*
 * Start pre-creates six booster effect instances for this pool.
 */
namespace Digger
{
    public class DrillsPool : BasePool<BoosterFX>
    {
        void Start()
        {
            for (int i = 0; i < 6; i++)
            {
                CreateInstance();
            }
        }
    }
}
