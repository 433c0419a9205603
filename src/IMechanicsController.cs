/*
 * Runs all mechanics as one IEnumerator with a finish callback, and resets them either wholesale
 * or according to field changes.
 */
using System;
using System.Collections;

public interface IMechanicsController
{
	bool IsExecuting
	{
		get;
	}

	IEnumerator ExecuteMechanics(Action onMechanicFinished);

	void ResetMechanics();

	bool IsAllMechanicsCompleted();

	void ResetMechanicsDependingOnFieldChanges();
}
