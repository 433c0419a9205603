/*
 * Clover is a board item that loses one level per hit, whether direct or near, through the
 * CoDamage coroutine. Stones cover it as its level falls below MAX_LEVEL. A hit that leaves the
 * level above 0 adds a stone, flares after 0.4 s and raises the task and damage signals. A hit
 * that reaches 0 hides the stones and sprite, plays the destroy clip and passes true on the damage
 * signal after 0.3 s. The level-decreased signal fires at the end of either branch.
 */
using System.Collections.Generic;
using System.Collections;
using Game.Damage.Signals;
using Zenject;
using Sound;
using UnityEngine;

namespace Game
{
    public class Clover : BaseItem, ITargetable, ISubstrateBlocker, IItemProperty
    {
        /// <summary>
        /// The level at which no stone is shown. Each level below it shows one more stone.
        /// </summary>
        private const int MAX_LEVEL = 5;

        [Inject] private readonly ItemLevelDecreasedSignal.Trigger _itemLevelDecreasedSignal;
        
        private ITargetComponent _targetComponent;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _flareAnimator;
        private CloverData _cloverData;

        /// <summary>
        /// Stone i is visible once MAX_LEVEL minus the level exceeds i.
        /// </summary>
        [SerializeField] private List<tk2dSpriteAnimator> _stones = new List<tk2dSpriteAnimator>();

        public override void Damage()
        {
            // Both damage kinds build the same coroutine and hand it to Execute with this item.
            CoDamage().Execute(this);
        }

        public override void DamageAsNear()
        {
            CoDamage().Execute(this);
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _cloverData = data as CloverData;

            for (var i = 0; i < _stones.Count; i++)
            {
                // Example: Level 3 gives 5 - 3 = 2, so stones 0 and 1 are shown and the rest are
                // hidden.
                _stones[i].gameObject.SetActive(MAX_LEVEL - _cloverData.Level > i);
            }

            _flareAnimator.AnimationCompleted = OnAnimationFinished;

            // Initialize always starts with the static sprite shown and the destroy animator
            // hidden.
            _sprite.gameObject.SetActive(true);
            _animator.gameObject.SetActive(false);
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new Dictionary<int, IItemProperty>
            {
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()},
                {(int) ItemPropertyType.SubstrateBlocker, gameObject.GetInterface<ISubstrateBlocker>()},
            };
        }

        private IEnumerator CoDamage()
        {
            // The level drops first, so both branches below test and use the new value.
            _cloverData.Level--;

            if (_cloverData.Level > 0)
            {
                // Example: Level 3 drops to 2, giving index 5 - 2 - 1 = 2, the third stone, which
                // joins stones 0 and 1 shown at Level 3.
                var stoneAnimator = _stones[MAX_LEVEL - _cloverData.Level - 1];
                stoneAnimator.gameObject.SetActive(true);
                stoneAnimator.Play("CloverStone");

                SoundPlayer.Play(SoundType.CandyLayer);

                // The flare and both signals come 0.4 s after the stone clip starts.
                yield return new WaitForSeconds(0.4f);
                PlayFlareAnimation();

                _checkTaskSignal.Fire(this, true);
                _itemDamagedSignal.Fire(this, false, 0.0f);
            }
            else
            {
                // At level 0 or below, every stone and the sprite are hidden so that only the
                // destroy clip shows.
                _stones.ForEach(c => c.gameObject.SetActive(false));
                _sprite.gameObject.SetActive(false);

                _animator.gameObject.SetActive(true);
                _animator.Play("CloverDestroy");

                SoundPlayer.Play(SoundType.CandyDestroy);

                yield return new WaitForSeconds(0.3f);
                _checkTaskSignal.Fire(this, true);
                // Passes true with 0.2 after the 0.3 s wait, whereas the other branch passes false
                // with 0.
                _itemDamagedSignal.Fire(this, true, 0.2f);
            }
            
            // Runs once per hit, after whichever branch ran and its wait.
            _itemLevelDecreasedSignal.Fire();
        }

        #region private methods
        
        private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
           animator.gameObject.SetActive(false);
        }
        
        private void PlayFlareAnimation()
        {
            _flareAnimator.gameObject.SetActive(true);
            _flareAnimator.Play("CloverFlare");
        }
        
        #endregion
    }
}
