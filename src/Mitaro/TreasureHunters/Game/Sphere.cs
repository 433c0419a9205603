/*
 * Handles a sphere piece that steps through states under a shared injected SpheresController. The
 * controller opens spheres, which unblocks targeting; damage to an opened sphere turns it on.
 * TurnOn blocks it again and reports to the controller, which may then open further spheres.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class Sphere :
        BaseItem
    {
        [Inject]
        private readonly SpheresController _controller;

        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private ITargetComponent _targetComponent;

        private SphereData _data;
        /// <summary>
        /// Only Open and TurnOn change this; a sphere counts as opened or activated only after one
        /// of them runs.
        /// </summary>
        private SphereState _state;

        public int Index { get { return _data.Index; } }
        public SphereState State { get { return _state; } }

        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
            // Damage matters only to an opened sphere; one that is not yet open, or already
            // activated, just reports the damage.
            if (_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
            if (_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            // _data must be set before AddSphere, because the controller groups spheres by Index,
            // which reads _data.
            _data = data as SphereData;
            // Each call registers this sphere again, so running Initialize twice puts it in its
            // group twice.
            _controller.AddSphere(this);
        }

        public void Open()
        {
            _targetComponent.IsBlocked = false;
            _animator.Play("SphereOpening");
            _state = SphereState.Opened;
            SoundController.Play(SoundType.RuskinOpen);
        }

        public void TurnOn()
        {
            _animator.Play("SphereActivation");
            // The state is set to Activated before the controller is told, so the controller's
            // check already counts this sphere as activated.
            _state = SphereState.Activated;
            _controller.SphereTurnOn(this);
            EventPublisher.Publish(new CheckTaskEvent(this, true));
            SoundController.Play(SoundType.RuskinActive);
            _targetComponent.IsBlocked = true;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { 4, gameObject.GetInterface<ITargetable>() },
            };
        }
    }
}
