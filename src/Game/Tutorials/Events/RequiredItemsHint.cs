/*
 * Event message holding a list of field coordinates and a delay. The delay defaults to 4, and the
 * list reference is stored as passed.
 */
using System.Collections.Generic;

namespace Game.Tutorials.Events
{
    public class RequiredItemsHint
    {
        public RequiredItemsHint(List<ItemCoords> coords, float delay = 4F)
        {
            Coords = coords;
            Delay = delay;
        }

        public List<ItemCoords> Coords { get; private set; }
        public float Delay { get; private set; }
    }
}
