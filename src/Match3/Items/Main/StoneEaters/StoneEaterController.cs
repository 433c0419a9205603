/*
 * Drives the board creature that hands out level tasks one at a time. Setup takes the task key
 * list and the board part it sits on, locks controls and subscribes to three signals, and Teardown
 * removes them. When the scene-animated signal arrives it drops in from above and reveals the
 * first task. Each completed task plays a happy animation, and once all current tasks are done it
 * reveals the next key in the cloud or, with none left, loops a joy animation. Flying-task starts
 * open its mouth, and the _isMouthOpen and _isHappy flags make later animations wait for earlier
 * ones.
 */
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.StoneEaters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using ControlsLocking;
    using Line;
    using Scenes;
    using Scenes.Match3;
    using Scenes.Match3.Match3Animation;
    using DG.Tweening;
    using DG.Tweening.Core.Easing;
    using global::Models.Roots.Players.Scenes.Match3;
    using System.Linq;
    using Match3;
    using Scenes.Match3.Items.Substrates.Stones;
    using Sounds;
    using Tasks.FlyingTasks.Signals;
    using Tasks.Signals;
    using UnityEngine;
    using Utils;
    using Utils.Extensions;
    using Utils.Extensions.Coroutines;
    using Zenject;
    using Random = UnityEngine.Random;

    public class StoneEaterController : MonoBeh
    {
        /// <summary>
        /// Each value maps to one Spine animation name in PlayAnimation.
        /// </summary>
        private enum StoneEaterAnimationId
        {
            BeforeLanding,
            Landing,
            GetFood,
            Idle,
            Happy,
            VeryHappyStart,
            Still,
            Eating,
            VeryHappyEnd
        }

        [Inject]
        private readonly TasksModel _tasksModel;
        [Inject]
        private FlyingTaskHasBeenStarted _flyingTaskHasBeenStarted;
        [Inject]
        private SceneHasBeenAnimated _sceneHasBeenAnimated;
        [Inject]
        private TaskHasBeenCompleted _taskHasBeenCompleted;

        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;
        [SerializeField]
        private StoneEaterCloud _cloud;

        /// <summary>
        /// Task keys still to reveal; CoShowNextTarget takes and removes the first, and an empty
        /// list selects the final joy animation. Setup stores the caller's list reference, so
        /// removals show in that list too.
        /// </summary>
        private List<string> _tasks;

        private bool _isMouthOpen;
        private bool _isHappy;

        private StoneEater _stoneEaterPart;

        private Coroutine _idleCoroutine;

        /// <summary>
        /// Seconds the frozen eating pose is held. CoOpenMouth counts it down, and each OpenMouth
        /// call that arrives while the mouth is open re-arms it to 0.35.
        /// </summary>
        private float _openMouthTimer;

        public void Setup(List<string> tasks, StoneEater stoneEaterPart)
        {
            _stoneEaterPart = stoneEaterPart;

            // Controls stay locked from here until the first task has been revealed at the end of
            // CoShowNextTarget.
            ControlsLocker.AddLockSource(ControlsLockSource.StoneEater);

            _tasks = tasks;

            _flyingTaskHasBeenStarted += OpenMouth;
            _sceneHasBeenAnimated += Show;
            _taskHasBeenCompleted += OnTaskHasBeenCompleted;

            SetUpSkin();

            // Hidden until CoShow, which runs on the scene-animated signal.
            _animationWrapper.gameObject.SetActive(false);

        }

        public void Teardown()
        {
            _flyingTaskHasBeenStarted -= OpenMouth;
            _sceneHasBeenAnimated -= Show;
            _taskHasBeenCompleted -= OnTaskHasBeenCompleted;
        }

        /// <summary>
        /// Runs the reveal as a coroutine on this object; onFinished may be null and runs after
        /// either branch.
        /// </summary>
        public void ShowNextTarget(Action onFinished)
        {
            CoShowNextTarget(onFinished).Execute(this);
        }

        public Vector3 GetMouthPosition()
        {
            // Offset from the board part rather than from this object, which CoShow moves to the
            // same spot.
            return _stoneEaterPart.transform.position.AddXY(0.2f, -0.65f);
        }

        private void Show()
        {
            CoShow().Execute(ExecutingSpace.Local);
        }

        /// <summary>
        /// The _isHappy guard makes several completions in a row play one happy animation.
        /// </summary>
        private void ShowHappy()
        {
            if(_isHappy)
                return;

            _isHappy = true;

            CoShowHappy().Execute(this);
        }

        private void OnTaskHasBeenCompleted()
        {
            ShowHappy();

            if(_tasksModel.AreAllCurrentTasksCompleted())
            {
                // Re-locks controls while the next task is brought in; CoShowNextTarget first
                // waits out the happy animation that ShowHappy just started.
                ControlsLocker.AddLockSource(ControlsLockSource.StoneEater);
                ShowNextTarget(null);
            }
        }

        private IEnumerator CoShowHappy()
        {
            // Waits for CoOpenMouth to finish so the happy animation does not cut the eating one.
            while(_isMouthOpen)
            {
                yield return new WaitForEndOfFrame();
            }
            
            if(_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            SoundsPlayer.Play(SoundId.StoneEaterTongue);

            PlayAnimation(StoneEaterAnimationId.Happy);

            // _isHappy stays set for these 2.7 s, which holds back CoShowNextTarget and makes
            // further ShowHappy calls return at once.
            yield return new WaitForSeconds(2.7f);

            _isHappy = false;
        }

        private void OpenMouth()
        {
            // A further flying task while the mouth is open only extends the hold instead of
            // restarting the animation.
            if(_isMouthOpen)
            {
                ResetOpenMouthTimer();

                return;
            }

            if(_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            _isMouthOpen = true;

            CoOpenMouth().Execute(this);
        }

        private void ResetOpenMouthTimer()
        {
            _openMouthTimer = 0.35f;
        }

        private IEnumerator CoOpenMouth()
        {
            yield return new WaitForSeconds(0.05f);

            PlayAnimation(StoneEaterAnimationId.Eating);

            SoundsPlayer.Play(SoundId.StoneEaterMouth);

            yield return new WaitForSeconds(0.25f);

            // Time scale 0 freezes the Spine animation on the pose reached 0.25 s into Eating. The
            // first OpenMouth does not arm the timer, so the hold lasts only as long as later
            // calls re-arm it. For example, one more call 0.1 s in leaves about 0.35 s once the
            // loop starts.
            _animationWrapper.SkeletonAnimation.timeScale = 0;

            while(_openMouthTimer > 0)
            {
                _openMouthTimer -= Time.deltaTime;
                
                yield return new WaitForEndOfFrame();
            }

            _animationWrapper.SkeletonAnimation.timeScale = 1;

            yield return new WaitForSeconds(0.1f);

            // With no keys left, idle is not restarted and the last played animation stays.
            if(_tasks.Count > 0)
                Idle();

            _isMouthOpen = false;
        }

        private void SetUpSkin()
        {
            // Portal-world levels use the "meta" skin on both the creature and its cloud; every
            // other world uses "normal".
            string skinString = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3).LevelInfo.LevelWorld == Worlds.LevelWorld.Portal ? "meta" : "normal";

            _animationWrapper.SetSkin(skinString);
            _cloud.SetSkin(skinString);
        }

        //ANIMATIONS
        private IEnumerator CoShowNextTarget(Action onFinished)
        {
            // Waits while a happy animation is still counted as playing, so the reveal starts
            // after it.
            while(_isHappy)
            {
                yield return new WaitForEndOfFrame();
            }

            if(_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            // Empty list: the joy animation ends in a loop, the control lock is left in place, and
            // onFinished still runs.
            if(_tasks.Count == 0)
            {
                PlayAnimation(StoneEaterAnimationId.VeryHappyStart);

                SoundsPlayer.Play(SoundId.StoneEaterJoy);

                yield return new WaitForSeconds(0.333f);

                PlayAnimation(StoneEaterAnimationId.VeryHappyEnd, true);
            }
            else
            {
                PlayAnimation(StoneEaterAnimationId.GetFood);

                SoundsPlayer.Play(SoundId.StoneEaterFood);

                var task = _tasks[0];
                _cloud.ShowTask(task);
                // Shown first, then removed, which shifts the next key to index 0.
                _tasks.RemoveAt(0);

                // Clears unknown mode on the matching model task; First throws if no current task
                // has this OriginalKey.
                _tasksModel.CurrentTasks.First(t => t.OriginalKey == task).IsUnknownMode = false;

                yield return new WaitForSeconds(1.8f);

                Idle();

                // Releases the lock taken in Setup or OnTaskHasBeenCompleted, 1.8 s after the
                // reveal.
                ControlsLocker.RemoveLockSource(ControlsLockSource.StoneEater);
            }

            if(onFinished != null)
                onFinished();
        }

        private void Idle()
        {
            if(_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            // Stored so every other animation path can stop this endless loop before playing its
            // own.
            _idleCoroutine = CoIdle().Execute(this);
        }

        private IEnumerator CoIdle()
        {
            while(true)
            {
                PlayAnimation(StoneEaterAnimationId.Still);

                // The int overload of Random.Range excludes 8, so the pause is a whole 4, 5, 6 or
                // 7 seconds.
                yield return new WaitForSeconds(Random.Range(4, 8));

                SoundsPlayer.Play(SoundId.StoneEaterEyes);

                PlayAnimation(StoneEaterAnimationId.Idle);

                yield return new WaitForSeconds(1.8f);
            }
        }

        private IEnumerator CoShow()
        {
            gameObject.transform.position = _stoneEaterPart.transform.position;
            _animationWrapper.gameObject.SetActive(true);

            PlayAnimation(StoneEaterAnimationId.BeforeLanding);

            var targetY = transform.position.y;
            // Starts 6 units above the part and falls linearly onto it in 0.3 s; Landing plays
            // when the tween completes.
            transform.position = transform.position.AddY(6);

            transform.DOMoveY(targetY, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                PlayAnimation(StoneEaterAnimationId.Landing);
            });

            SoundsPlayer.Play(SoundId.StoneEaterFall);

            // Covers the fall and landing before settling on Still and moving on to the first
            // task.
            yield return new WaitForSeconds(0.933f);

            PlayAnimation(StoneEaterAnimationId.Still);

            yield return new WaitForSeconds(0.2f);

            ShowNextTarget(null);
        }

        /// <summary>
        /// Maps the id to its Spine animation name and plays it. Only VeryHappyEnd is played looped
        /// in this class, and a value with no case would pass the empty name.
        /// </summary>
        private void PlayAnimation(StoneEaterAnimationId animationId, bool isLoop = false)
        {
            var animationName = string.Empty;

            switch(animationId)
            {
                case StoneEaterAnimationId.BeforeLanding:
                    animationName = "00_before_landing";
                    break;

                case StoneEaterAnimationId.Landing:
                    animationName = "01_landing";
                    break;

                case StoneEaterAnimationId.GetFood:
                    animationName = "02_get_food";
                    break;

                case StoneEaterAnimationId.Idle:
                    animationName = "03_idle";
                    break;

                case StoneEaterAnimationId.Happy:
                    animationName = "04_happy";
                    break;

                case StoneEaterAnimationId.VeryHappyStart:
                    animationName = "05_very_happy";
                    break;

                case StoneEaterAnimationId.Still:
                    animationName = "06_still";
                    break;

                case StoneEaterAnimationId.Eating:
                    animationName = "07_eating";
                    break;

                case StoneEaterAnimationId.VeryHappyEnd:
                    animationName = "08_very_happy_loop";
                    break;
            }

            _animationWrapper.Play(animationName, isLoop);
        }
    }
}
