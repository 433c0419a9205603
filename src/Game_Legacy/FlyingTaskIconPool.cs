/*
 * A keyed pool of flying task icons that asks the factory for a fresh icon whenever the base pool
 * creates an instance for a type.
 */
using Game_Legacy.Tasks;

namespace Game_Legacy
{
    public class FlyingTaskIconPool : TypedGameObjectsPool<FlyingTaskIconType, FlyingTaskIcon>
    {
        private readonly FlyingTaskIconFactory _flyingTaskIconFactory;

        public FlyingTaskIconPool(FlyingTaskIconFactory flyingTaskIconFactory)
        {
            _flyingTaskIconFactory = flyingTaskIconFactory;
        }
        
        protected override void CreateInstance(FlyingTaskIconType type)
        {
            // The base call runs first, then the new icon is stored under the type's name key.
            base.CreateInstance(type);
            FlyingTaskIcon instance = _flyingTaskIconFactory.GetInstance(type);
            _pool[type.ToString()].Add(instance);
        }
    }
}
