/*
 * Base for power-up visuals that choose their look from the item's color, which Super passes in
 * through Initialize.
 */
using UnityEngine;

namespace Match3.Items.Components.Supers.Objects
{
    public abstract class ColoredSuperObject : SuperObject
    {
        public abstract void Initialize(Scenes.Match3.Items.ItemColor itemColor);
    }
}
