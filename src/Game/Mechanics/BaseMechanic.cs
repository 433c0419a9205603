/*
 * Shared base for turn mechanics. Subclasses supply MechanicType and an Execute coroutine that
 * sets IsCompleted, ResetMechanic clears that flag, and Initialize and Dispose do nothing unless
 * overridden.
 */
using System;
using System.Collections;

namespace Game.Mechanics
{
    public abstract class BaseMechanic : IMechanic
    {
#region Public Properties

        public bool IsCompleted { get; set; }

#endregion

#region Public Properties Overrides

        public abstract MechanicType MechanicType { get; }

#endregion

#region Public Methods

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public void ResetMechanic()
        {
            IsCompleted = false;
        }

        public abstract IEnumerator Execute(Action onFieldChanged);

#endregion
    }
}
