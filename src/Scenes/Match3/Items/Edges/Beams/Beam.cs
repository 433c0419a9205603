/*
 * A beam edge that cannot be damaged, targeted by bonuses or carried through a portal. Setup reads
 * EdgeType from the model, picks a horizontal or vertical sprite and shifts it 0.35 local units
 * toward the matching side.
 */
using System;
using Match3.Items;
using Scenes.Match3.Items.Edges;
using Scenes.Match3.Tasks;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace Scenes.Match3.Items.Edges.Beams
{
    public class Beam : Edge
    {
        [SerializeField] private tk2dSprite _sprite;

        public override ItemId ItemId => ItemId.Beam;
        public override TaskId TaskId => TaskId.None;
        public override bool CanBeTargetForBonus => false;
        public override bool IsPortable => false;

        /// <summary>
        /// Neither damage method invokes the callback.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            var edgeType = _itemModel["EdgeType"].ToEnum<EdgeType>();
            // Top and Bottom set y to +0.35 and -0.35, Left and Right set x to -0.35 and +0.35;
            // only that axis changes, and any other EdgeType leaves the sprite as it was.
            switch (edgeType)
            {
                case EdgeType.Top:
                    _sprite.SetSprite("beam_horizontal");
                    _sprite.transform.SetLocalY(0.35f);
                    break;
                case EdgeType.Bottom:
                    _sprite.SetSprite("beam_horizontal");
                    _sprite.transform.SetLocalY(-0.35f);
                    break;
                case EdgeType.Left:
                    _sprite.SetSprite("beam_vertical");
                    _sprite.transform.SetLocalX(-0.35f);
                    break;
                case EdgeType.Right:
                    _sprite.SetSprite("beam_vertical");
                    _sprite.transform.SetLocalX(0.35f);
                    break;
            }
        }
    }
}
