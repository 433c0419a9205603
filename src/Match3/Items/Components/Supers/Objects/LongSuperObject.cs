/*
 * Shows the long power-up by switching to the sprite named exactly after the color, e.g. a color
 * named Blue selects sprite Blue.
 */
using Scenes.Match3.Items;
using UnityEngine;

namespace Match3.Items.Components.Supers.Objects
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class LongSuperObject : ColoredSuperObject
    {
        [SerializeField] private tk2dSprite _sprite;

        public override void Initialize(ItemColor itemColor)
        {
            _sprite.SetSprite(itemColor.ToString());
        }
    }
}
