/*
 * Chest obstacle with a level that drops by one on any kind of damage. After each drop the sprite
 * animation for the new level is shown and an ItemDamagedEvent is published; the event carries
 * true and 0.6f once the level is 0 or below. The list of level-to-animation entries set in the
 * inspector decides which clip each level plays.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Chest : BaseItem, ITargetable
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private List<AnimationData> _animationsData;
        [SerializeField] private tk2dSpriteCollectionData _collectionData;

        private ITargetComponent _targetComponent;
        private ChestData _chestData;

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _chestData = data as ChestData;
            
            RefreshGraphics();
        }

        public override void Damage()
        {
            DecreaseLevel();
        }

        public override void DamageAsNear()
        {
            DecreaseLevel();
        }

        /// <summary>
        /// Hit from the cell itself and hit from a neighbour both come here, so each costs exactly
        /// one level.
        /// </summary>
        private void DecreaseLevel()
        {
            _chestData.Level--;
            PlayDamageSound();
            RefreshGraphics();
            // At or below zero the event gets the extra arguments true and 0.6f. Above zero it is
            // a plain event.
            if (_chestData.Level > 0)
            {
                EventPublisher.Publish(new ItemDamagedEvent(this));
            }
            else
            {
                EventPublisher.Publish(new ItemDamagedEvent(this, true, 0.6f));
            }
        }

        private void PlayDamageSound()
        {
            SoundController.Play(SoundType.Box2Destroy);
        }

        private void RefreshGraphics()
        {
            // Looks up the first AnimationData entry whose Level equals the current level, so each
            // level reached needs an entry in _animationsData.
            var animation = _animationsData.FirstOrDefault(c => c.Level == _chestData.Level).AnimationName;
            _animator.Play(animation);

            // The clip is always started, then paused at level Third and resumed for First, Second
            // and Close. Other levels keep whatever state Play left.
            switch (_chestData.Level)
            {
                case (int)ChestType.Third:
                    _animator.Pause();
                    break;
                case (int)ChestType.First:
                case (int)ChestType.Second:
                case (int)ChestType.Close:
                    _animator.Resume();
                    break;
            }
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            
            _properties = new Dictionary<int, IItemProperty>
            {
                {4, gameObject.GetInterface<ITargetable>()},
            };
        }
        
        [System.Serializable]
        private class AnimationData
        {
            public int Level;
            public string AnimationName;
            public string SpriteName;
        }
    }
}
