/*
 * Clover obstacle with up to MAX_LEVEL layers. Every layer lost shows one more stone. Damage runs
 * a coroutine that lowers the level, plays the stone or destroy animation with its sound, waits a
 * short time, and then publishes CheckTaskEvent and ItemDamagedEvent. The flare animator hides
 * itself when its clip completes.
 */
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Clover : BaseItem, ITargetable, ISubstrateBlocker
    {
        /// <summary>
        /// Stones are counted from this cap: a clover at level L shows MAX_LEVEL - L stones.
        /// </summary>
        private const int MAX_LEVEL = 5;

        private ITargetComponent _targetComponent;
        [SerializeField] private tk2dSpriteAnimator _animator;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private tk2dSpriteAnimator _flareAnimator;

        private CloverData _cloverData;
        
        [SerializeField] private List<tk2dSpriteAnimator> _stones = new List<tk2dSpriteAnimator>();

        public override void Damage()
        {
            StartCoroutine(DealDamage());
        }

        public override void DamageAsNear()
        {
            StartCoroutine(DealDamage());
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            _cloverData = data as CloverData;

            // Stone i is active when MAX_LEVEL - Level > i. For example, level 3 gives 2, so
            // stones 0 and 1 show and the rest stay hidden.
            for (int i = 0; i < _stones.Count; ++i)
            {
                _stones[i].gameObject.SetActive(MAX_LEVEL - _cloverData.Level > i);
            }

            _flareAnimator.AnimationCompleted = OnAnimationFinished;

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
                {4, gameObject.GetInterface<ITargetable>()},
                {10, gameObject.GetInterface<ISubstrateBlocker>()},
            };
        }

        /// <summary>
        /// Each call starts its own coroutine, so two hits in quick succession both lower the level
        /// before either one's wait ends.
        /// </summary>
        private IEnumerator DealDamage()
        {
            // Level is lowered first, so the branch and the stone index both use the new value.
            _cloverData.Level--;
            if (_cloverData.Level > 0)
            {
                // The stone revealed is the one just past those already shown. At level 4 the
                // index is 5 - 4 - 1 = 0, and at level 1 it is 3.
                var stoneAnimator = _stones[MAX_LEVEL - _cloverData.Level - 1];
                stoneAnimator.gameObject.SetActive(true);
                stoneAnimator.Play("CloverStone");
                SoundController.Play(SoundType.CandyLayer);

                // The 0.4-second wait lets the stone clip play before the flare and the events. In
                // the destroy branch the wait is 0.3 seconds.
                yield return new WaitForSeconds(0.4f);

                PlayFlareAnimation();
                EventPublisher.Publish(new CheckTaskEvent(this, true));
                EventPublisher.Publish(new ItemDamagedEvent(this));
            }
            else
            {
                // At level 0 all stones and the static sprite are hidden, and only the destroy
                // animation stays visible.
                _stones.ForEach(c => c.gameObject.SetActive(false));
                _sprite.gameObject.SetActive(false);
                _animator.gameObject.SetActive(true);
                _animator.Play("CloverDestroy");
                SoundController.Play(SoundType.CandyDestroy);

                yield return new WaitForSeconds(0.3f);
                
                EventPublisher.Publish(new CheckTaskEvent(this, true));
                EventPublisher.Publish(new ItemDamagedEvent(this, true, 0.2f));
            }
        }

        private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }

        private void PlayFlareAnimation()
        {
            _flareAnimator.gameObject.SetActive(true);
            _flareAnimator.Play("CloverFlare");
        }
    }
}
