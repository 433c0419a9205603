/*
 * Shared base for hole items: holes ignore every hit, take no part in selection, movement or
 * supers, and are never bonus targets. After the base setup, each hole announces its Coords
 * through the injected HoleHasBeenCreated signal. The subclasses shown here add only ItemId and
 * TaskId.
 */
using System;
using Match3.Items.Main.Holes.Signals;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;

namespace Match3.Items.Main.Holes
{
    public abstract class Hole : MainItem
    {
        [Inject] private readonly HoleHasBeenCreated _holeHasBeenCreated;
        
        public override bool IsColorable => false;

        public override bool IsSelectable => false;

        public override bool IsMovable => false;

        public override bool IsSuperable => false;

        public override bool DoesLockSubstrates => false;

        public override bool IsMixerable => false;

        public override bool CanBeTargetForBonus => false;

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            _holeHasBeenCreated.Fire(Coords);
        }
    }
}
