/*
 * Last target: calculate it, switch its screen, offset its parent, and a settable triggered flag.
 */
using UnityEngine;

namespace Game_Legacy.LastTarget
{
    public interface ILastTargetController
    {
        bool IsLastTargetEventTriggered { get; set; }
        void CalculateLastTarget();
        void SwitchScreen(bool value);
        void FixParentPosition(Vector3 offset);
    }
}
