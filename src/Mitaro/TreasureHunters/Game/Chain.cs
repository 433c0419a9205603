/*
 * Two-sided chain obstacle whose level counts its remaining sides. Initialize shows one sprite
 * animator per side that the level covers. Each Damage plays the break clip for the side the
 * current level points at and publishes an ItemDamagedEvent. When a break clip finishes, its
 * animator object is hidden.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Chain : BaseItem, ITargetable
    {
        [SerializeField] private tk2dSpriteAnimator _firstChain;
        [SerializeField] private tk2dSpriteAnimator _secondChain;
        
        private ITargetComponent _targetComponent;
        private ChainData _data;

        public override void Damage()
        {
            // The switch reads the level before it is lowered. At SecondSide the second chain
            // breaks and a plain event is published. At FirstSide the first chain breaks and the
            // event is published with true and 0.5f. A level matching neither case plays nothing
            // and publishes nothing, but is still decremented.
            switch (_data.Level)
            {
                case (int)ChainType.SecondSide:
                    _secondChain.Play("Chain");
                    SoundController.Play(SoundType.DestroyRibbon2);
                    EventPublisher.Publish(new ItemDamagedEvent(this));
                    break;
                case (int)ChainType.FirstSide:
                    _firstChain.Play("Chain");
                    SoundController.Play(SoundType.DestroyRibbon1);
                    EventPublisher.Publish(new ItemDamagedEvent(this, true, 0.5f));
                    break;
            }
            _data.Level--;
        }

        /// <summary>
        /// Adjacent damage only publishes the event and leaves the level unchanged.
        /// </summary>
        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            
            _data = data as ChainData;
            // A side is shown when the level reaches its threshold, so a level at SecondSide or
            // above shows both chains and a level at FirstSide shows only the first.
            _firstChain.gameObject.SetActive(_data.Level >= (int)ChainType.FirstSide);
            _secondChain.gameObject.SetActive(_data.Level >= (int)ChainType.SecondSide);

            // Both animators share one handler, which hides whichever animator finished.
            _firstChain.AnimationCompleted = OnAnimationFinished;
            _secondChain.AnimationCompleted = OnAnimationFinished;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            // Registers this item's ITargetable under the integer key 4 in the inherited property
            // table.
            _properties = new Dictionary<int, IItemProperty>
            {
                {4, gameObject.GetInterface<ITargetable>()},
            };
        }

        private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }
    }
}
