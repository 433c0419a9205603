/*
 * A movable, selectable item that no hit changes and that is never a bonus target. Selection,
 * movement and hints are passed on to serialized Selector, Mover and Advice components, and this
 * class keeps no state of its own for them. Setup reads DownItemType from the item model and shows
 * the matching sprite, so one prefab covers every kind of down item.
 */
using System;
using Match3.Items.Components.Advices;
using Match3.Items.Components.ItemMovers;
using Match3.Items.Components.Selectors;
using Match3.Items.Properties;
using Match3.ItemsMoving;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.DownItems;
using Scenes.Match3.Tasks;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Items.Main.DownItems
{
    using IMovable = global::Match3.Items.Properties.IMovable;
    using ISelectable = global::Match3.Items.Properties.ISelectable;

    public class DownItem : MainItem, IMovable, ISelectable
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private Selector _selector;
        [SerializeField] private Mover _mover;
        [SerializeField] private Advice _advice;

        public override ItemId ItemId => ItemId.DownItem;

        public override TaskId TaskId => TaskId.DownItem;

        public override bool CanBeTargetForBonus => false;
        
        /// <summary>
        /// Direct and near hits both report the item as not finished, so damage alone never removes
        /// it from the field.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }
        
        //Properties

        public override bool IsColorable => false;

        public override bool IsSelectable => true;

        public override bool IsMovable => true;

        public override bool IsSuperable => false;

        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => false;

        public void Select(bool value)
        {
            _selector.Select(value);
        }

        public void StartAdvice()
        {
            _advice.StartAdvice();
        }

        public void StopAdvice()
        {
            _advice.StopAdvice();
        }

        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            // The sprite depends only on the model's DownItemType entry, which is read again on
            // each Setup.
            _sprite.SetSprite(GetSpriteName(_itemModel["DownItemType"].ToEnum<DownItemId>()));
        }
        
        /// <summary>
        /// Maps each of the three DownItemId values handled here to its sprite name. Any other id
        /// throws and stops Setup, with the id included in the message.
        /// </summary>
        private static string GetSpriteName(DownItemId downItemId)
        {
            switch (downItemId)
            {
                case DownItemId.Compass:
                    return "down_item_compass";
                case DownItemId.Binoculars:
                    return "down_item_binoculars";
                case DownItemId.Flask:
                    return "down_item_flask";
                default:
                    throw new Exception("cant find sprite name for {0}".FormatString(downItemId));
            }
        }
    }
}
