/*
 * Drives the stone eater on screen: Spine animations chosen by AnimationType, position tweens,
 * sounds, and timed coroutines for biting, drilling, bombing and pepper fireballs. PlayAnimation
 * is the hub. It cancels a pending idle variation, switches the run and climb sound loops,
 * activates only the animator for the requested type, and schedules idle variations whenever
 * Idle00 starts. Path movement is handed to StoneEaterMover, with this view choosing the animation
 * for each step. The coroutine methods do nothing until a caller starts them.
 */
using DG.Tweening;
using Sound;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Digger
{
    public class StoneEaterView : ObjectView
    {
        [SerializeField]
        private StoneEaterMover _mover;
        [SerializeField]
        private Transform _animatorParent;

        /// <summary>
        /// One SkeletonAnimation per AnimationType. Each type passed to PlayAnimation needs an
        /// entry, because a missing one leaves the animator null and PlayAnimation then
        /// dereferences it.
        /// </summary>
        [SerializeField]
        private List<SkeletonAnimationData> _animators = new List<SkeletonAnimationData>();

        /// <summary>
        /// Handle of the looping run or climb sound; PlaySound stops it whenever any animation is
        /// played.
        /// </summary>
        private Coroutine _moveSoundsLoopCoroutine;
        private Coroutine _idleCoroutine;
        /// <summary>
        /// The idle variation played last, which is used to alternate Idle01 and Idle02.
        /// </summary>
        private string _lastIdleVariation;

        public override ObjectType ObjectType
        {
            get { return Digger.ObjectType.StoneEater; }
        }

        public override void SetModel(ObjectModel model)
        {
            base.SetModel(model);
            transform.localPosition = Coords.GetLocalPosition(ObjectType);
            PlayAnimation(AnimationType.Base, "Idle00", false);
        }

        public void Move(List<CellCoords> path, System.Action onAllPathFinished, System.Action<CellCoords> onMoved)
        {
            // The view's own OnMoved runs before the caller's callback, so it compares the target
            // with Coords as they are before that callback runs.
            System.Action<CellCoords> onMovedInternalCallback = (CellCoords coords) => 
            {
                OnMoved(coords);
                if (onMoved != null)
                {
                    onMoved(coords);
                }
            };
            // Idle is restored before the caller's finish callback runs.
            System.Action onAllPathFinishedInternalCallback = () => 
            {
                OnAllPathFinished();
                if (onAllPathFinished != null)
                {
                    onAllPathFinished();
                }
            };

            _mover.Move(path, onAllPathFinishedInternalCallback, onMovedInternalCallback);
        }

        public override void Fall(CellCoords toCoords, System.Action callback)
        {
            // Killing a fall already in progress keeps two tweens from driving y at once. The
            // killed tween's completion callback does not run.
            if (_fallTweener != null)
                _fallTweener.Kill();

            System.Action overridedCallback = () =>
            {
                PlayAnimation(AnimationType.Base, "Idle00", false);
                if (callback != null)
                {
                    callback();
                }
            };

            float distance = System.Math.Abs(transform.localPosition.y - toCoords.GetLocalPosition().y);
            float distanceCoefficient = distance / 90f; // Fall duration depends on distance to fall
            // Duration scales with distance: a 180-unit drop takes twice FALL_DURATION, and a
            // 45-unit drop takes half of it.
            float duration = distanceCoefficient * FALL_DURATION;

            _fallTweener = transform.DOLocalMoveY(toCoords.GetLocalPosition(ObjectType).y, duration)
                .SetEase(Ease.Linear)
                .OnComplete(() => { overridedCallback(); });
            
            // The looping Fall clip plays while the tween runs. On completion, overridedCallback
            // switches back to Idle00 and then calls the caller's callback.
            PlayAnimation(AnimationType.Fall, "Fall", true);

            CoroutineExtensions.Execute(CoPlayFallSound(duration), this);
        }

        public IEnumerator CoBite(CellCoords fromCoords, CellCoords toCoords, System.Action onBited)
        {
            // On the same row, the bite faces the target column. A larger target row picks
            // BiteBottom and a smaller one BiteTop, and neither changes facing.
            if(fromCoords.Row == toCoords.Row)
            {
                SetScale(fromCoords, toCoords);
                PlayAnimation(AnimationType.BiteLeft, "BiteLeft", false);
            }
            else if (fromCoords.Row < toCoords.Row)
            {
                PlayAnimation(AnimationType.BiteBottom, "BiteBottom", false);
            }
            else
            {
                PlayAnimation(AnimationType.BiteTop, "BiteTop", false);
            }

            SoundPlayer.PlayRandom(new List<SoundType>() { SoundType.DiggerBite1, SoundType.DiggerBite2 });

            // onBited fires after FALL_DURATION, and idle resumes 0.1 s later.
            yield return new WaitForSeconds(FALL_DURATION);

            if (onBited != null)
            {
                onBited();
            }

            yield return new WaitForSeconds(0.1f);

            PlayAnimation(AnimationType.Base, "Idle00", false);
        }

        public IEnumerator CoDrill(List<CellModel> path, CellCoords startCoords, System.Action onFinished, System.Action<CellModel> onCellVisited)
        {
            SoundPlayer.Play(SoundType.DiggerDrillStart);

            PlayAnimation(AnimationType.Drill, "Drill_Start", false);

            yield return new WaitForSeconds(1.3f);

            if (path.Count > 0)
            {
                SoundPlayer.Play(SoundType.DiggerDrill);

                PlayAnimation(AnimationType.Drill, "Drill_Process", true);

                // Each cell is reported first, then y tweens to that cell over FALL_DURATION while
                // the loop waits the same time, so one step ends before the next begins.
                foreach (var cell in path)
                {
                    if (onCellVisited != null)
                    {
                        onCellVisited(cell);
                    }

                    transform.DOLocalMoveY(cell.Coords.GetLocalPosition(ObjectType).y, FALL_DURATION)
                        .SetEase(Ease.Linear);

                    yield return new WaitForSeconds(FALL_DURATION);
                }
            }

            // With an empty path, the start clip is followed straight by Drill_End.
            SoundPlayer.Play(SoundType.DiggerDrillEnd);

            PlayAnimation(AnimationType.Drill, "Drill_End", false);

            yield return new WaitForSeconds(1.167f);

            PlayAnimation(AnimationType.Base, "Idle00", false);

            if (onFinished != null)
            {
                onFinished();
            }
        }

        public IEnumerator CoBomb(System.Action onBombed, System.Action onFinished)
        {
            SoundPlayer.Play(SoundType.DiggerStoneEaterEatBooster);

            // The Bombed sequence is split 70/30 around onBombed: about 0.761 s before it and
            // 0.326 s after, with the bomb sound at the split.
            float duration = 1.087578f;
            PlayAnimation(AnimationType.Bombed, "Bombed", false);

            yield return new WaitForSeconds(duration * 0.7f);

            if (onBombed != null)
            {
                onBombed();
            }

            SoundPlayer.Play(SoundType.DiggerStoneEaterBomb);

            yield return new WaitForSeconds(duration * 0.3f);

            PlayAnimation(AnimationType.Base, "Idle00", false);

            if (onFinished != null)
            {
                onFinished();
            }
        }

        public IEnumerator CoPepper(List<CellModel> path, System.Action<CellModel> onCellVisited, System.Action onFinished, System.Action onEated)
        {
            SoundPlayer.Play(SoundType.DiggerStoneEaterEatBooster);

            PlayAnimation(AnimationType.Base, "EatPapper", false);

            yield return new WaitForSeconds(1.233f);

            // onEated fires after the 1.233 s EatPapper wait, before any fireball movement.
            if (onEated != null)
            {
                onEated();
            }

            if (path.Count > 0)
            {
                PlayAnimation(AnimationType.Fireball, "animation", true);

                foreach (var cell in path)
                {
                    // Facing is worked out again at each step, from Coords to the visited cell,
                    // and then x tweens to that cell over FALL_DURATION.
                    SetScale(Coords, cell.Coords);

                    if (onCellVisited != null)
                    {
                        onCellVisited(cell);
                    }

                    transform.DOLocalMoveX(cell.Coords.GetLocalPosition(ObjectType).x, FALL_DURATION)
                        .SetEase(Ease.Linear);

                    yield return new WaitForSeconds(FALL_DURATION);
                }
            }

            PlayAnimation(AnimationType.Base, "Idle00", false);

            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// Plays the end sound at once and the Full clip through a coroutine; callback runs 1.1 s
        /// later.
        /// </summary>
        public void PlayEndAnimation(System.Action callback)
        {
            SoundPlayer.Play(SoundType.DiggerStoneEaterEnd);
            CoroutineExtensions.Execute(CoPlayEndAnimation(callback), this);
        }

        private IEnumerator CoPlayFallSound(float fallDuration)
        {
            // Example: a 1 s fall waits 0.7 s before the start sound. A 0.2 s fall gives a pause
            // of −0.1, so the start sound comes without a real wait and the end sound is skipped.
            var pause = fallDuration - 0.3f;

            yield return new WaitForSeconds(pause);

            SoundPlayer.Play(SoundType.DiggerStoneEaterFallStart);

            yield return new WaitForSeconds(FALL_DURATION);

            if(pause > 0)
            {
                SoundPlayer.Play(SoundType.DiggerStoneEaterFallEnd);
            }
        }

        private IEnumerator CoPlayEndAnimation(System.Action callback)
        {
            PlayAnimation(AnimationType.Base, "Full", false);
            yield return new WaitForSeconds(1.1f);
            if (callback != null)
            {
                callback();
            }
        }

        private void SetScale(CellCoords fromCoords, CellCoords toCoords)
        {
            // Scale x is 1 when the target column is smaller than the source column and −1
            // otherwise, equal columns included. This mirrors every animator under
            // _animatorParent.
            var direction = toCoords.Column < fromCoords.Column ? 1 : -1;
            _animatorParent.transform.localScale = new Vector3(direction, 1, 1);
        }

        private SkeletonAnimation GetAnimator(AnimationType animationType)
        {
            SkeletonAnimation activeAnimator = null;

            foreach (var skeletonAnimationData in _animators)
            {
                // Only the matching animator's GameObject stays active. If one type has several
                // entries, all of them stay active and the last one is returned.
                var isActive = skeletonAnimationData.AnimationType == animationType;

                if (isActive)
                {
                    activeAnimator = skeletonAnimationData.Animator;
                }

                skeletonAnimationData.Animator.gameObject.SetActive(isActive);
            }

            return activeAnimator;
        }

        private void OnMoved(CellCoords coords)
        {
            // Compares the next cell with Coords: a column change means run with facing, a smaller
            // row means climb, a larger row means fall, and an unchanged cell means idle.
            var model = Coords;

            if(coords.Column != model.Column)
            {
                SetScale(model, coords);
                PlayAnimation(AnimationType.Run, "Run", true);
            }
            else if (coords.Row < model.Row)
            {
                PlayAnimation(AnimationType.Climb, "Climb", true);
            }
            else if (coords.Row > model.Row)
            {
                PlayAnimation(AnimationType.Fall, "Fall", true);
            }
            else
            {
                PlayAnimation(AnimationType.Base, "Idle00", false);
            }
        }

        private void OnAllPathFinished()
        {
            PlayAnimation(AnimationType.Base, "Idle00", false);
        }

        private void PlayAnimation(AnimationType animationType, string animationName, bool loop, bool stopIdleCoroutine = true)
        {
            // stopIdleCoroutine is false only when the idle variation itself plays a clip, so it
            // does not cancel the coroutine it is running in.
            if(_idleCoroutine != null && stopIdleCoroutine)
            {
                CoroutineExtensions.StopExecuting(_idleCoroutine, this);
                _idleCoroutine = null;
            }

            // Sound loops switch before the early return below, so repeating a looping clip still
            // restarts its sound loop.
            PlaySound(animationName);

            var animator = GetAnimator(animationType);

            // A looping clip that is already playing keeps running instead of restarting, so
            // consecutive run or climb steps continue one clip.
            if(loop && animator.AnimationName == animationName)
            {
                return;
            }

            animator.state.SetAnimation(0, animationName, loop);

            // Every Idle00 schedules a new variation, which is how idle keeps cycling.
            if(animationName == "Idle00")
            {
                _idleCoroutine = CoroutineExtensions.Execute(CoPlayIdleVariation(), this);
            }
        }

        private IEnumerator CoPlayIdleVariation()
        {
            // Waits a random 1 to 2 s, then alternates. It plays Idle01 with the look sound when
            // nothing or Idle02 came last, and otherwise Idle02 with the scratch sound.
            yield return new WaitForSeconds(Random.Range(1f, 2f));

            var isLook = string.IsNullOrEmpty(_lastIdleVariation) || _lastIdleVariation == "Idle02";
            var animationName = isLook ? "Idle01" : "Idle02";
            _lastIdleVariation = animationName;

            if (isLook)
            {
                SoundPlayer.Play(SoundType.DiggerStoneEaterIdleLook);
                PlayAnimation(AnimationType.Base, animationName, false, false);

                yield return new WaitForSeconds(3.533f);
            }
            else
            {
                SoundPlayer.Play(SoundType.DiggerStoneEaterIdleScratch);
                PlayAnimation(AnimationType.Base, animationName, false, false);

                yield return new WaitForSeconds(1.633f);
            }

            // Returning to Idle00 stops this coroutine's handle and starts the next variation, so
            // the cycle repeats until another animation plays.
            PlayAnimation(AnimationType.Base, "Idle00", false);
        }

        private void PlaySound(string animationName)
        {
            if (_moveSoundsLoopCoroutine != null)
            {
                CoroutineExtensions.StopExecuting(_moveSoundsLoopCoroutine, this);
            }

            // Only Run and Climb start a new loop; any other animation leaves the movement sounds
            // silent.
            switch (animationName)
            {
                case "Run":
                    _moveSoundsLoopCoroutine = CoroutineExtensions.Execute(CoPlayLoopMoveSounds(new List<SoundType>() { SoundType.DiggerStoneEaterRun1, SoundType.DiggerStoneEaterRun2 }), this);
                    break;
                case "Climb":
                    _moveSoundsLoopCoroutine = CoroutineExtensions.Execute(CoPlayLoopMoveSounds(new List<SoundType>() { SoundType.DiggerStoneEaterUp1, SoundType.DiggerStoneEaterUp2 }), this);
                    break;
            }
        }

        private IEnumerator CoPlayLoopMoveSounds(List<SoundType> sounds)
        {
            while (true)
            {
                // Picks a random sound every 0.3 s until PlaySound stops the loop. The int
                // overload of Random.Range excludes the upper bound, so the index stays valid.
                SoundPlayer.Play(sounds[Random.Range(0, sounds.Count)]);
                yield return new WaitForSeconds(0.3f);
            }
        }

        public enum AnimationType
        {
            Base,
            Run,
            Fall,
            Climb,
            BiteBottom,
            BiteLeft,
            BiteTop,
            Bombed,
            Drill,
            Fireball
        }

        /// <summary>
        /// Serializable pair of an AnimationType and its Spine animator, filled in the inspector.
        /// </summary>
        [System.Serializable]
        public class SkeletonAnimationData
        {
            public AnimationType AnimationType;
            public SkeletonAnimation Animator;
        }
    }
}
