/*
 * Bug is a board item that fades in with a flash when it appears, counts the hits it takes and can
 * fly to another cell. Its three helper animators each hide their own GameObject when a clip ends.
 * Fly starts a timed coroutine that moves and scales the bug, then flares it and runs the caller's
 * callback. Collect raises the task signal and publishes a ReleaseItem event for this bug.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using ItemType = Game.ItemType;

namespace Game
{
    public class Bug : BaseItem, IFlareable, ITargetable, IItemProperty
    {
        private IFlareComponent _flareComponent;
        private ITargetComponent _targetComponent;
        [SerializeField] private tk2dSpriteAnimator _behindAnimator;
        [SerializeField] private tk2dSpriteAnimator _underAnimator;
        [SerializeField] private tk2dSpriteAnimator _flashAnimator;
        [SerializeField] private tk2dSprite _sprite;
        /// <summary>
        /// Raised by one on both Damage and DamageAsNear, and reset to 0 on every Initialize.
        /// </summary>
        public int ReceivedDamageCount { get; set; }
        /// <summary>
        /// Reset to false on Initialize. Nothing in this class sets it to true.
        /// </summary>
        public bool IsCollectable { get; set; }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            ReceivedDamageCount = 0;

            IsCollectable = false;

            // Every animator that finishes a clip hides its own GameObject, so each clip is shown
            // once per Play.
            _behindAnimator.AnimationCompleted = OnAnimationFinished;
            _underAnimator.AnimationCompleted = OnAnimationFinished;
            _flashAnimator.AnimationCompleted = OnAnimationFinished;

            ShowAppearance();
        }

        public override void Damage()
        {
            ReceivedDamageCount++;

            // Damage passes false, so this item's own hits raise the same signal as a near hit.
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public override void DamageAsNear()
        {
            ReceivedDamageCount++;

            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public void Collect()
        {
            _checkTaskSignal.Fire(this, true);
            // Publishes a ReleaseItem event for this bug with 0 as its time value, right after the
            // task check.
            EventPublisher.Publish(new Field.Events.ReleaseItem(this, 0f));
        }

        public void Fly(ItemCoords coords, System.Action callback)
        {
            // The callback runs only once the coroutine ends, about 0.9 s later.
            StartCoroutine(FlyCoroutine(coords, callback));
        }

        public void Flare()
        {
            _flareComponent.Flare();
        }

        #region private methods

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _flareComponent = GetComponent<DefaultFlareComponent>();
            _flareComponent.Initialize();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new Dictionary<int, IItemProperty>
            {
                {(int) ItemPropertyType.Flareable, gameObject.GetInterface<IFlareable>()},
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()}
            };
        }

        private void ShowAppearance()
        {
            // Starts fully transparent and tweens alpha to 1 over 0.4 s, while the flash clip
            // plays at the same time.
            _sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1.0f, 0.4f).SetEase(Ease.InOutCubic);
            _flashAnimator.gameObject.SetActive(true);
            _flashAnimator.Play("BugFlash");
        }

        /// <summary>
        /// The move and the scale share one 0.9 s window. The bug scales up to 1.05 over the first
        /// 0.15 s and holds, then scales back over the last 0.15 s.
        /// </summary>
        private IEnumerator FlyCoroutine(ItemCoords coords, System.Action callback)
        {
            // The target is resolved with the Bug item type for the given coords.
            var targetPosition = _positionHelper.GetLocalPosition(coords, ItemType.Bug);

            var duration = 0.9f;
            _transform.DOScale(1.05f, 0.15f);
            _transform.DOLocalMove(targetPosition, duration, false).SetEase(Ease.InOutCubic);

            _behindAnimator.gameObject.SetActive(true);
            _behindAnimator.Play("BugMoveBehind");

            _underAnimator.gameObject.SetActive(true);
            _underAnimator.Play("BugMoveUnder");

            // 0.75 s wait plus the 0.15 s scale-down ends at 0.9 s, when the move tween also
            // finishes.
            yield return new WaitForSeconds(duration - 0.15f);
            _transform.DOScale(1.0f, 0.15f);
            yield return new WaitForSeconds(0.15f);

            // The flare and then the callback happen only after the bug has landed.
            Flare();

            callback();
        }

        private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }

        #endregion
    }
}
