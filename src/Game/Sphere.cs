/*
 * A board item that registers with a shared SpheresController and moves from closed to opened to
 * activated. Open makes it targetable and sets its state to Opened. Any hit while it is Opened
 * calls TurnOn, which notifies the controller, fires the task check and blocks targeting again.
 * Hits in any other state only fire the damaged signal.
 */
using System.Collections.Generic;
using Game.Field.Events;
using Game.Signals;
using Game.Task;
using Sound;
using Zenject;

namespace Game
{
    public class Sphere : BaseItem
    {
        [Inject]
        private readonly SpheresController _controller;

        [UnityEngine.SerializeField] 
        private tk2dSpriteAnimator _animator;

        private ITargetComponent _targetComponent;
        
        private SphereData _data;
        private SphereState _state;

        public Sphere()
        {
        }
        
        public int Index => _data.Index;
        
        public SphereState State => _state;

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
            
            // The signal fires before activation, and only the Opened state activates, so a second
            // hit after TurnOn changes nothing.
            if (_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void DamageAsNear()
        { 
            _itemDamagedSignal.Fire(this, false, 0f);
            
            if (_state == SphereState.Opened)
            {
                TurnOn();
            }
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _data = data as SphereData;
            // Registration happens on every initialization and after the data is set, so Index can
            // already be read when the controller gets the sphere.
            _controller.AddSphere(this);
        } 
        
        public void Open()
        {
            _targetComponent.IsBlocked = false;
            _animator.Play("SphereOpening");
            _state = SphereState.Opened;
            SoundPlayer.Play(SoundType.RuskinOpen);
        }

        public void TurnOn()
        {
            _animator.Play("SphereActivation");
            _state = SphereState.Activated;
            _controller.SphereTurnOn(this);
            _checkTaskSignal.Fire(this, true);
            SoundPlayer.Play(SoundType.RuskinActive);
            // Blocking targeting after activation means the sphere can no longer be targeted.
            _targetComponent.IsBlocked = true;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            _properties = new Dictionary<int, IItemProperty>
            {
                {4, this.gameObject.GetInterface<ITargetable>()},
            };
        }
    }
}
