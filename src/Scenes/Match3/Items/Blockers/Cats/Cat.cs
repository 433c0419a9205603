/*
 * Implements a cat blocker whose skin comes from its model's CatType. A direct hit plays the cat
 * sound and the Destroy animation, then fires task and score signals and reports back with true;
 * neighbouring hits report false at once. Jump and JumpFromBox move the cat along an arc to its
 * default position while an animation plays. Both raise the animation to z -360 for the duration
 * and call the optional callback when done.
 */
using System;
using System.Collections;
using DG.Tweening;
using Match3.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Tasks;
using Sounds;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Scenes.Match3.Items.Blockers.Cats
{
    using CatType = global::DrareRen.Match3.CatType;

    public class Cat : Item
    {
        [SerializeField] private SkeletonAnimationWrapper _animationWrapper;

        public override ItemId ItemId => ItemId.Cat;
        public override TaskId TaskId => TaskId.Cat;
        public override bool CanBeTargetForBonus => true;
        public CatType CatType { get; private set; }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            SoundsPlayer.Play(SoundId.CatDestroy);
            CoDamage(callback).Execute(this);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
        }

        public void Jump(Coords coords, Action callback)
        {
            // Coords is set before the coroutine reads GetDefaultPosition for the target.
            Coords = coords;
            CoJump(callback).Execute(this);
        }

        public void JumpFromBox(Action callback)
        {
            CoJumpFromBox(callback).Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            CatType = _itemModel["CatType"].ToEnum<CatType>();
            // Creates the skeleton state once if it is missing, so the skin can be applied.
            if (_animationWrapper.SkeletonAnimation.state == null)
            {
                _animationWrapper.SkeletonAnimation.Initialize(true);
            }
            // Skin names must match the CatType member names.
            _animationWrapper.SkeletonAnimation.skeleton.SetSkin(CatType.ToString());
            _animationWrapper.Play("Idle");
        }

        private IEnumerator CoJump(Action callback)
        {
            SoundsPlayer.Play(SoundId.CatJump);
            _animationWrapper.Play("Jump", loop: false);
            Vector3 targetPosition = GetDefaultPosition();
            float midPointX = (transform.localPosition.x + targetPosition.x) / 2f;
            // Arc apex lies halfway in x and 70/300 (about 0.233) above the higher endpoint; e.g.
            // from (0,0) to (1,0.5) it is (0.5, 0.733).
            float midPointY = Mathf.Max(transform.localPosition.y, targetPosition.y) + 70f / 300f;
            Vector3 midPoint = new Vector3(midPointX, midPointY, targetPosition.z);
            _animationWrapper.transform.SetZ(-360f);
            // The move starts 0.35 s into the jump animation and lasts 0.65 s, ending at 1.0 s,
            // within the 1.2 s wait.
            transform.DOLocalPath(new[]
            {
                midPoint,
                targetPosition
            }, 0.65f, PathType.CatmullRom, PathMode.TopDown2D).SetDelay(0.35f);
            yield return new WaitForSeconds(1.2f);
            _animationWrapper.transform.SetLocalZ(0f);
            callback?.Invoke();
        }

        private IEnumerator CoJumpFromBox(Action callback)
        {
            SoundsPlayer.Play(SoundId.CatAppear);
            _animationWrapper.Play("Spawn", loop: false);
            Vector3 targetPosition = GetDefaultPosition();
            float midPointX = (transform.localPosition.x + targetPosition.x) / 2f;
            float midPointY = Mathf.Max(transform.localPosition.y, targetPosition.y) + 70f / 300f;
            Vector3 midPoint = new Vector3(midPointX, midPointY, targetPosition.z);
            _animationWrapper.transform.SetZ(-360f);
            // A 0.05 s delay plus a 0.55 s move ends at 0.6 s, within the 1 s wait.
            transform.DOLocalPath(new[]
            {
                midPoint,
                targetPosition
            }, 0.55f, PathType.CatmullRom, PathMode.TopDown2D).SetDelay(0.05f);
            yield return new WaitForSeconds(1f);
            _animationWrapper.transform.SetLocalZ(0f);
            callback?.Invoke();
        }

        private IEnumerator CoDamage(Action<IItem, bool, float> callback)
        {
            _animationWrapper.transform.SetZ(-360f);
            _animationWrapper.Play("Destroy", loop: false);
            // Signals and the callback come only after the full Destroy animation, so the delay
            // passed to the callback is zero.
            yield return new WaitForSeconds(_animationWrapper.GetDuration("Destroy"));
            _animationWrapper.transform.SetLocalZ(0f);
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            callback(this, true, 0f);
        }
    }
}
