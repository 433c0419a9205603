/*
 * A targetable board item that any hit destroys, direct or nearby. Initialization always plays the
 * appearance animation, with a sound only for runtime creation. Destroy plays the destroy
 * animation and sound, fires the task check, then fires the damaged signal with true and 0.35.
 */
using System.Collections.Generic;
using Game.Signals;
using Sound;
using Zenject;

namespace Game
{
    public class Sand : BaseItem, ITargetable, IItemProperty
    {
        [UnityEngine.SerializeField] 
        private tk2dSpriteAnimator _animator;

        private ITargetComponent _targetComponent;
        
        public Sand()
        {
        }

        public override void Damage()
        {
            Destroy();
        }

        public override void DamageAsNear()
        {
            Destroy();
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            
            _animator.Play("SandAppearance");
            // Sand created at load time appears without a sound.
            if(initializationType == ItemInitializationType.AtRuntime)
            {
                SoundPlayer.Play(SoundType.SandAppear);
            }
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            // Only ITargetable is registered, under key 4 as in the other items.
            _properties = new Dictionary<int, IItemProperty>
            {
                {4, this.gameObject.GetInterface<ITargetable>()},
            };
        }

        private void Destroy()
        {
            _animator.Play("SandDestroy");
            SoundPlayer.Play(SoundType.SandDestroy);
            _checkTaskSignal.Fire(this, true);
            _itemDamagedSignal.Fire(this, true, 0.35f);
        }
    }
}
