/*
 * A no-op ILastTargetController: it never computes a target or shows the overlay, and
 * IsLastTargetEventTriggered always reads false and ignores writes.
 */
using UnityEngine;

namespace Game_Legacy.LastTarget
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
