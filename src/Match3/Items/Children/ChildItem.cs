/*
 * Base for items attached to another item: a child takes its coordinates from the parent and, at
 * setup, sits under the parent's child transform at local z -5 with unit scale. Initialize(parent)
 * must run before Setup or any Coords read.
 */
using Match3.Items.Children;
using Match3.Items.Properties;
using Scenes.Match3.Fields;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Items.Children
{
    public abstract class ChildItem : Item, IChildItem
    {
        private IItem _parent;

        public override Coords Coords
        {
            get => _parent.Coords;
            // Assignments are ignored, so the child always reports its parent's coordinates.
            set { }
        }

        public virtual void Initialize(IItem parent)
        {
            _parent = parent;
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            // The parent must implement IParent, or this cast throws.
            transform
                .UnderTransform(((IParent)_parent).ParentForChild)
                .ToLocalPosition(new Vector3(0f, 0f, -5f))
                .ToOneScale();
        }
    }
}
