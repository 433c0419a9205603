/*
 * Tutorial flow: settable IsTutorial, show the next step, finish the current one, show the pane
 * and offset its parent.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public interface ITutorialsController
    {
        bool IsTutorial { get; set; }

        void ShowNextStep();

        void FinishCurrentStep();
        void FixParentPosition(Vector3 offset);
        void ShowTutorialPane();
    }
}
