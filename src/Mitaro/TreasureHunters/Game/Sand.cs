/*
 * Handles a sand piece that is destroyed by direct damage and by nearby damage alike. Each
 * Initialize plays the appearance clip, and the sound is played only for runtime creation. Destroy
 * plays the clip and sound, then publishes a task check and a destroying ItemDamagedEvent.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Sand : 
        BaseItem, ITargetable
    {
        [SerializeField]
        private tk2dSpriteAnimator _animator;
        
        private ITargetComponent _targetComponent;

        public override void Damage()
        {
            Destroy();
        }

        public override void DamageAsNear()
        {
            Destroy();
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _animator.Play("SandAppearance");
            // Sand created during play makes the appear sound; sand built another way appears
            // silently.
            if (initializationType == ItemInitializationType.AtRuntime)
            {
                SoundController.Play(SoundType.SandAppear);
            }
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            // Maps key 4 to this object's ITargetable interface.
            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { 4, gameObject.GetInterface<ITargetable>() },
            };
        }
        
        private void Destroy()
        {
            _animator.Play("SandDestroy");
            SoundController.Play(SoundType.SandDestroy);
            EventPublisher.Publish(new CheckTaskEvent(this, true));

            const float sandDestroingDuration = 0.35f;
            // The 0.35 s delay sent with the destroy flag gives the "SandDestroy" clip time to
            // play.
            EventPublisher.Publish(new ItemDamagedEvent(this, true, sandDestroingDuration));
        }
    }
}
