/*
 * Drives the stone eater's Spine animations and its task cloud. SetTasks works only on its first
 * call: it stores the task queue, blocks user actions, subscribes the event handlers and the
 * animated-task signal, applies the skin and hides the character. Show drops the character onto
 * the stone eater item and then calls ShowNextTarget. That shows the next task in the cloud, or
 * loops the very happy clip when no tasks remain. OpenMouth and ShowHappy interleave with this
 * through the _isMouthOpen and _isHappy flags, around one idle loop that is stopped and restarted.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Mechanics.EventHandlers.StoneEater;
using Game.Mechanics.Events.StoneEater;
using Game.Task.Signals;
using Scenes;
using Sound;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Game
{
    public class StoneEaterController : MonoBehaviour
    {
        [Inject]
        private readonly SceneParamsHolder _sceneParamsHolder;
        
        public enum StoneEaterAnimation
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

        /// <summary>
        /// Set true by SetTasks and by ShowHappy. Only ShowNextTargetCoroutine sets it back to
        /// false, after it shows a task, so it stays true after a happy clip until the next task
        /// appears.
        /// </summary>
        public bool BlockUserActions;
        
        [SerializeField]
        private SkeletonAnimation _animator;
        
        [SerializeField]
        private StoneEaterCloud _cloud;

        [Inject]
        private readonly AnimatedTaskItemStartedSignal _animatedTaskItemStartedSignal;
        
        /// <summary>
        /// Remaining task keys in order: the same list passed to SetTasks, consumed from the front.
        /// </summary>
        private List<string> _tasks;
        private bool _isInitialized;
        private bool _isMouthOpen;
        private bool _isHappy;

        private StoneEater _stoneEaterPart;

        private Coroutine _idleCoroutine;

        /// <summary>
        /// Seconds the frozen open-mouth pose is held; OpenMouth sets it to 0.35 only when the
        /// mouth is already open.
        /// </summary>
        private float _openMouthTimer;

        public void SetTasks(List<string> tasks, StoneEater stoneEaterPart)
        {
            // Only the first call takes effect; calls from any later StoneEater item are ignored.
            if (_isInitialized)
                return;
            
            _stoneEaterPart = stoneEaterPart;
            BlockUserActions = true;
            _isInitialized = true;
            _tasks = tasks;
            
            EventSubscriptions.Add<ShowStoneEater>();
            EventSubscriptions.Add<ShowTask>();
            EventSubscriptions.Add<ShowTaskOrWinAnimation>();
            // Each animated task item start opens the mouth; OnDestroy removes this handler.
            _animatedTaskItemStartedSignal.Event += OpenMouth;

            SetUpSkin();

            // Stays hidden until Show drops the character in.
            _animator.gameObject.SetActive(false);
        }

        public void Show()
        {
            StartCoroutine(ShowCoroutine());
        }

        public void ShowNextTarget()
        {
            StartCoroutine(ShowNextTargetCoroutine());
        }

        public void ShowHappy()
        {
            // Ignored while a happy clip is already running.
            if (_isHappy)
                return;

            _isHappy = true;
            BlockUserActions = true;
            StartCoroutine(ShowHappyCoroutine());
        }

        private IEnumerator ShowHappyCoroutine()
        {
            // Waits for any open-mouth sequence to finish before stopping the idle loop and
            // playing the happy clip.
            while (_isMouthOpen)
                yield return new WaitForEndOfFrame();

            if (_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            SoundPlayer.Play(SoundType.StoneEaterTongue);
            PlayAnimation(StoneEaterAnimation.Happy);
            // The idle loop is not restarted here; it resumes only through a later OpenMouth or
            // ShowNextTarget.
            yield return new WaitForSeconds(2.7f);

            _isHappy = false;
        }

        private void OpenMouth()
        {
            // Another item while the mouth is open only extends the hold. The first call leaves
            // the timer as it is, at 0 or below, so unless more items arrive the hold loop ends at
            // once.
            if (_isMouthOpen)
            {
                ResetOpenMouthTimer();
                return;
            }

            if (_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            _isMouthOpen = true;
            StartCoroutine(OpenMouthCoroutine());
        }

        private void ResetOpenMouthTimer()
        {
            _openMouthTimer = 0.35f;
        }

        /// <summary>
        /// Waits 0.05 s, starts the eating clip, and after 0.25 s freezes the Spine animation with
        /// timeScale 0. It holds until the timer runs out, unfreezes, waits 0.1 s, then resumes
        /// idling if tasks remain. E.g. one extra item during the hold adds about 0.35 s.
        /// </summary>
        private IEnumerator OpenMouthCoroutine()
        {
            yield return new WaitForSeconds(0.05f);
            
            PlayAnimation(StoneEaterAnimation.Eating);
            SoundPlayer.Play(SoundType.StoneEaterMouth);

            yield return new WaitForSeconds(0.25f);

            _animator.timeScale = 0f;

            while (_openMouthTimer > 0f)
            {
                _openMouthTimer -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            
            _animator.timeScale = 1f;

            yield return new WaitForSeconds(0.1f);
            
            // With no tasks left, idling is not restarted, so the final animation state is left to
            // ShowNextTarget.
            if (_tasks.Count > 0)
                Idle();

            _isMouthOpen = false;
        }

        private void SetUpSkin()
        {
            // Any metaworld level type picks the meta skin for both the skeleton and the cloud;
            // every other type gets the normal skin.
            var levelType = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game).LevelType;
            var skin = levelType.IsAnyMetaworld() ? "meta" : "normal";
            _animator.skeleton.SetSkin(skin);
            _cloud.SetSkin(skin);
        }
        
        private IEnumerator ShowNextTargetCoroutine()
        {
            // Waits out a running happy clip before showing the next target.
            while (_isHappy)
                yield return new WaitForEndOfFrame();

            if (_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            // Empty queue: plays the very happy start, then after 0.333 s loops the very happy
            // end. User actions stay blocked and no idle loop starts.
            if (_tasks.Count == 0)
            {
                PlayAnimation(StoneEaterAnimation.VeryHappyStart);
                SoundPlayer.Play(SoundType.StoneEaterJoy);

                yield return new WaitForSeconds(0.333f);

                PlayAnimation(StoneEaterAnimation.VeryHappyEnd, true);
            }
            else
            {
                PlayAnimation(StoneEaterAnimation.GetFood);
                SoundPlayer.Play(SoundType.StoneEaterFood);
                
                // Takes the front task, shows it in the cloud, removes it from the queue and then
                // publishes the event with its key.
                var task = _tasks[0];
                _cloud.ShowTask(task);
                _tasks.RemoveAt(0);

                EventPublisher.Publish(new StoneEaterShowedTask(task));

                // After 1.8 s, idling starts and user actions are unblocked.
                yield return new WaitForSeconds(1.8f);

                Idle();

                BlockUserActions = false;
            }
        }

        /// <summary>
        /// Keeps at most one idle loop running by stopping the previous one first.
        /// </summary>
        private void Idle()
        {
            if (_idleCoroutine != null)
                StopCoroutine(_idleCoroutine);

            _idleCoroutine = StartCoroutine(IdleCoroutine());
        }

        /// <summary>
        /// Endless loop: Still for a random 4 to 7 whole seconds (the int Range excludes 8), then
        /// the Idle clip with its sound for 1.8 s.
        /// </summary>
        private IEnumerator IdleCoroutine()
        {
            while (true)
            {
                PlayAnimation(StoneEaterAnimation.Still);
                yield return new WaitForSeconds(Random.Range(4, 8));

                SoundPlayer.Play(SoundType.StoneEaterEyes);
                PlayAnimation(StoneEaterAnimation.Idle);
                yield return new WaitForSeconds(1.8f);
            }
        }

        /// <summary>
        /// Moves onto the stone eater item, then jumps to y = 600 and falls back to the item's y in
        /// 0.3 s, switching to the landing clip on arrival. After 0.933 s it stands still for 0.2 s
        /// and shows the first target.
        /// </summary>
        private IEnumerator ShowCoroutine()
        {
            transform.position = _stoneEaterPart.transform.position;
            _animator.gameObject.SetActive(true);
            PlayAnimation(StoneEaterAnimation.BeforeLanding);

            var targetY = transform.position.y;
            transform.position = transform.position.SetY(600f);
            transform.DOMoveY(targetY, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                PlayAnimation(StoneEaterAnimation.Landing);
            });
            
            SoundPlayer.Play(SoundType.StoneEaterFall);
            yield return new WaitForSeconds(0.933f);
            
            PlayAnimation(StoneEaterAnimation.Still);
            yield return new WaitForSeconds(0.2f);
            
            ShowNextTarget();
        }

        private void OnDestroy()
        {
            // Undoes the subscriptions made in SetTasks.
            EventSubscriptions.Remove<ShowStoneEater>();
            EventSubscriptions.Remove<ShowTask>();
            EventSubscriptions.Remove<ShowTaskOrWinAnimation>();
            
            _animatedTaskItemStartedSignal.Event -= OpenMouth;
        }

        /// <summary>
        /// Maps each enum value to its Spine clip name and sets it on track 0, replacing whatever
        /// is playing there; only VeryHappyEnd is played with isLoop true.
        /// </summary>
        private void PlayAnimation(StoneEaterAnimation animation, bool isLoop = false)
        {
            var animationName = string.Empty;
            switch (animation)
            {
                case StoneEaterAnimation.BeforeLanding:
                    animationName = "00_before_landing";
                    break;
                case StoneEaterAnimation.Landing:
                    animationName = "01_landing";
                    break;
                case StoneEaterAnimation.GetFood:
                    animationName = "02_get_food";
                    break;
                case StoneEaterAnimation.Idle:
                    animationName = "03_idle";
                    break;
                case StoneEaterAnimation.Happy:
                    animationName = "04_happy";
                    break;
                case StoneEaterAnimation.VeryHappyStart:
                    animationName = "05_very_happy";
                    break;
                case StoneEaterAnimation.Still:
                    animationName = "06_still";
                    break;
                case StoneEaterAnimation.Eating:
                    animationName = "07_eating";
                    break;
                case StoneEaterAnimation.VeryHappyEnd:
                    animationName = "08_very_happy_loop";
                    break;
            }

            _animator.state.SetAnimation(0, animationName, isLoop);
        }
    }
}
