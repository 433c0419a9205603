/*
 * Do-nothing ILastTargetController: the trigger flag always reads false and ignores writes, and
 * every other call has no effect, so the last-target handlers never act.
 */
using UnityEngine;

namespace Game.LastTarget
{
    public class MetaworldLastTargetController : ILastTargetController
    {
        public bool IsLastTargetEventTriggered
        {
            get { return false; }
            set { }
        }

        public void CalculateLastTarget()
        {
        }

        public void FixParentPosition(Vector3 offset)
        {
        }

        public void SwitchScreen(bool value)
        {
        }
    }
}
