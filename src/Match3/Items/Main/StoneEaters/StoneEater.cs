/*
 * Defines an inert board piece with no task, no bonus targeting, and every capability flag set to
 * false.
 */
using Match3.Damage;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using System;
using Utils.Extensions;

namespace Match3.Items.Main.StoneEaters
{
    public class StoneEater : MainItem
    {
        public override ItemId ItemId { get { return ItemId.StoneEater; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.None; } }

        public override bool CanBeTargetForBonus { get { return false; } }

        public override bool IsColorable { get { return false; } }

        public override bool IsSelectable { get { return false; } }

        public override bool IsMovable { get { return false; } }

        public override bool IsSuperable { get { return false; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return false; } }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            // Neither kind of damage affects it: both report false with no delay and change
            // nothing.
            callback.Invoke(this, false, 0f);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }
    }
}
