/*
 * Mechanic lifecycle: Initialize, Execute as an IEnumerator that reports field changes,
 * ResetMechanic and Dispose; IsCompleted can also be set from outside.
 */
using System;
using System.Collections;
using Game.Mechanics;

namespace Game.Mechanics
{
public interface IMechanic
{
	MechanicType MechanicType
	{
		get;
	}

	bool IsCompleted
	{
		get;
		set;
	}

	IEnumerator Execute(Action onFieldChanged);

	void ResetMechanic();

	void Initialize();

	void Dispose();
}
}
