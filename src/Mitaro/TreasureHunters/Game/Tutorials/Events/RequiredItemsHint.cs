/*
 * Event carrying the field cells to hint and a delay, which is 4 when not given; both are fixed at
 * construction.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Tutorials.Events
{
    public class RequiredItemsHint
    {
        public List<ItemCoords> Coords { get; private set; }
        public float Delay { get; private set; }

        public RequiredItemsHint(List<ItemCoords> coords, float delay = 4f)
        {
            Coords = coords;
            Delay = delay;
        }
    }
}
