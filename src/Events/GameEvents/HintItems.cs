/*
 * Event listing the board coordinates to hint, with a delay that defaults to 4.0, the same value
 * HandleFieldInitialized uses.
 */
using System.Collections.Generic;
using Game;

namespace Events.GameEvents
{
    public class HintItems
    {
        public HintItems(List<ItemCoords> coords, float delay = 4.0f)
        {
            Coords = coords;
            Delay = delay;
        }

        public List<ItemCoords> Coords { get; private set; }

        public float Delay { get; private set; }
    }
}
