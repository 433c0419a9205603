/*
 * Pool of AnimatedTaskItem that creates 162 instances up front in Start.
 */
namespace Mitaro.TreasureHunters.Game
{
    public class TaskItemPool : BasePool<AnimatedTaskItem>
    {
        void Start()
        {
            for (int i = 0; i < 162; i++)
            {
                CreateInstance();
            }
        }
    }
}
