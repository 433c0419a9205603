/*
 * Base for game mechanics. Subclasses supply the mechanic type and an Execute coroutine,
 * ResetMechanic clears the shared IsCompleted flag, and Initialize and Dispose do nothing unless
 * overridden.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;

    public abstract class BaseMechanic : IMechanic
    {
        public bool IsCompleted { get; set; }


        public abstract MechanicType MechanicType { get; }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public void ResetMechanic()
        {
            this.IsCompleted = false;
        }

        public abstract IEnumerator Execute();
    }
}
