/*
 * Implements the last-target controller interface with no behavior. The property always reads
 * false and ignores writes, and every method returns without doing anything, so this controller
 * never shows the screen.
 */
namespace Mitaro.TreasureHunters.Game.LastTarget
{
    using UnityEngine;

    public class MetaworldLastTargetController : ILastTargetController
    {

        public bool IsLastTargetEventTriggered
        {
            get
            {
                return false;
            }
            set
            {
            }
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
