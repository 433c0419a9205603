/*
 * Base for a field mechanic executed as an enumerator that reports field changes through a
 * callback; IsCompleted flags completion and ResetMechanic clears it.
 */
using System;
using System.Collections;

namespace Match3.Mechanics
{
    public abstract class Mechanic
    {
        public bool IsCompleted { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Dispose()
        {
        }

        public abstract MechanicId MechanicId { get; }

        public void ResetMechanic()
        {
            IsCompleted = false;
        }

        public abstract IEnumerator Execute(Action onFieldChanged);
    }
}
