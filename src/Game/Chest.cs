/*
 * Chest is a board item with a level that drops by one on every hit, whether direct or near. After
 * each drop it plays a sound, refreshes the level's animation and raises the damage and
 * level-decreased signals. RefreshGraphics looks up the animation for the current level from the
 * inspector table. It holds the animation paused at level 3 and lets it run at levels 2 to 0.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Damage.Signals;
using Sound;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Chest : BaseItem, ITargetable, IItemProperty
    {
        /// <summary>
        /// Fired after every level drop, following the damage signal.
        /// </summary>
        [Inject] private readonly ItemLevelDecreasedSignal.Trigger _itemLevelDecreasedSignal;

        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private List<AnimationData> _animationsData;
        [SerializeField] private tk2dSpriteCollectionData _collectionData;
        private ITargetComponent _targetComponent;
        private ChestData _chestData;

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            // The data must be a ChestData, because DecreaseLevel and RefreshGraphics both read
            // its Level.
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
        /// Both damage kinds land here. For example, Level 3 drops to 2 and passes false, while
        /// Level 1 drops to 0 and passes true with 0.6.
        /// </summary>
        private void DecreaseLevel()
        {
            _chestData.Level--;

            PlayDamageSound();
            RefreshGraphics();

            // Any level still above 0 counts as a plain hit. Reaching 0 or lower passes true.
            if (_chestData.Level > 0)
            {
                _itemDamagedSignal.Fire(this, false, 0.0f);
            }
            else
            {
                _itemDamagedSignal.Fire(this, true, 0.6f);
            }
            
            _itemLevelDecreasedSignal.Fire();
        }

        private void PlayDamageSound()
        {
            SoundPlayer.Play(SoundType.Box2Destroy);
        }

        private void RefreshGraphics()
        {
            // Takes the first table entry whose Level equals the current level.
            var data = _animationsData
                .FirstOrDefault(c => c.Level == _chestData.Level);

            _animator.Play(data.AnimationName);

            // Level 3 is paused right after Play, so its clip holds still. Levels 2 to 0 keep
            // playing.
            switch (_chestData.Level)
            {
                case 3:
                    _animator.Pause();
                    break;
                case 2:
                case 1:
                case 0:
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
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()}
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
