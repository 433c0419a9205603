/*
 * Hooks into Zenject's initialize and per-frame tick cycles through IInitializable and ITickable.
 */
using Zenject;

using UnityEngine;

public class FieldEditor : IInitializable, ITickable
{
    public FieldEditor()
    {

    }

    public void Initialize()
    {

    }

    public void Tick()
    {

    }
}
