/*
 * Implements a sphere piece that moves from closed to opened to activated. The Index read from its
 * item model groups it inside one scene-wide SpheresManager. Damage never removes a sphere; a hit
 * of either kind only activates an opened sphere, which then reports to the manager and fires the
 * task and score checks. The manager opens spheres and tracks group progress, and each sphere
 * forwards Initialize and Dispose to it.
 */
using Match3.Damage;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using System;
using UnityEngine;
using Utils.Extensions;
using Zenject;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Spheres
{
    public class Sphere : MainItem
    {
        [Inject]
        private readonly SpheresManager _spheresManager;

        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;

        public int Index { get; private set; }

        public SphereState State { get; private set; }

        public override ItemId ItemId { get { return ItemId.Sphere; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.Sphere; } }

        /// <summary>
        /// Closed and activated spheres are never picked as bonus targets.
        /// </summary>
        public override bool CanBeTargetForBonus { get { return State == SphereState.Opened; } }

        public override bool IsColorable { get { return false; } }

        public override bool IsSelectable { get { return false; } }

        public override bool IsMovable { get { return false; } }

        public override bool IsSuperable { get { return false; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return false; } }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            // The caller is answered first, always with false; the state change follows.
            callback.Invoke(this, false, 0f);
            if (State == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
            if (State == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public void Open()
        {
            _animationWrapper.Play("Break1", false);
            State = SphereState.Opened;
            SoundsPlayer.Play(SoundId.SphereOpen);
        }

        public void TurnOn()
        {
            _animationWrapper.Play("Break2", false);
            // State is set before the manager is called because the manager's walk skips activated
            // spheres; otherwise this sphere would stop the walk as not yet done.
            State = SphereState.Activated;
            _spheresManager.SphereTurnOn(this);
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            SoundsPlayer.Play(SoundId.SphereGlow);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            Index = _itemModel["Index"].ToInt();
            _spheresManager.AddSphere(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Every sphere calls this, but the manager acts on the first call only.
            _spheresManager.Initialize();
        }

        protected override void Dispose()
        {
            base.Dispose();

            _spheresManager.Dispose();
        }
    }
}
