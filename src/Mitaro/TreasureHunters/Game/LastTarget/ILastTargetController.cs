/*
 * Last-target feature: a settable triggered flag, CalculateLastTarget, a screen switch and a
 * parent offset.
 */
using UnityEngine;

namespace Game.LastTarget
{
    public interface ILastTargetController
    {
        bool IsLastTargetEventTriggered { get; set; }
        void CalculateLastTarget();
        void SwitchScreen(bool value);
        void FixParentPosition(Vector3 offset);
    }
}
