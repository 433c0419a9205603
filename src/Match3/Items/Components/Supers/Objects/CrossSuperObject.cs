/*
 * Plays the clip named super_cross_ plus the lowercased color name, so a color named Red would
 * select super_cross_red.
 */
using Scenes.Match3.Items;
using UnityEngine;

namespace Match3.Items.Components.Supers.Objects
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class CrossSuperObject : ColoredSuperObject
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        public override void Initialize(ItemColor itemColor)
        {
            string crossColor = "super_cross_"+ itemColor.ToString().ToLower();
            _animator.Play(crossColor);
        }
    }
}
