/*
 * Tutorial steps: show next, finish current, shift the parent position, plus a settable IsTutorial
 * flag.
 */
using UnityEngine;

namespace Game_Legacy.Tutorials
{
    public interface ITutorialsManager
    {
        bool IsTutorial { get; set; }
        void ShowNextStep();
        void FinishCurrentStep();
        void FixParentPosition(Vector3 offset);
    }
} 
