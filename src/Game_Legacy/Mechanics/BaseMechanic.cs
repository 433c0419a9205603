/*
 * Abstract base for game mechanics: subclasses supply the type and an Execute coroutine that gets
 * a field-changed callback, while ResetMechanic clears the settable IsCompleted flag.
 */
using System;
using System.Collections;

namespace Game_Legacy.Mechanics
{
    public abstract class BaseMechanic : IMechanic
    {
        public abstract MechanicType MechanicType { get; }

        public bool IsCompleted { get; set; }

        public virtual void Initialize()
        {
        }
        
        public abstract IEnumerator Execute(Action onFieldChanged);

        public virtual void Dispose()
        {
        }

        public void ResetMechanic()
        {
            IsCompleted = false;
        }
    }
}
