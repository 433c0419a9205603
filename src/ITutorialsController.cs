/*
 * Tutorial flow: show the next step, finish the current step, and position the pane.
 */
using UnityEngine;

public interface ITutorialsController
{
	bool IsTutorial
	{
		get;
		set;
	}

	void ShowNextStep();

	void FinishCurrentStep();

	void FixParentPosition(Vector3 offset);

	void ShowTutorialPane();
}
