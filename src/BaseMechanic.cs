/*
 * Shared base for field mechanics: subclasses supply a type and an Execute coroutine, and
 * ResetMechanic clears IsCompleted.
 */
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
        IsCompleted = false;
    }

    public abstract IEnumerator Execute();
}
