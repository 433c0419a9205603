/*
 * Drives the stone eater character, which lands on the field and hands out a queue of task keys
 * one at a time. SetTasks must run first: it stores the queue and the field part, blocks user
 * actions, subscribes to events and the animated-task-item signal, and applies the skin. Show
 * drops the character onto the part's position and then calls ShowNextTarget. That removes the
 * head of the queue, shows it in the cloud, publishes StoneEaterShowedTask and unblocks actions,
 * or plays the very-happy loop once the queue is empty. The flags _isMouthOpen and _isHappy make
 * the eating, happy and next-target coroutines wait for each other, and _idleCoroutine holds the
 * single idle loop so that each new animation can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.StoneEater;
using Mitaro.TreasureHunters.Game.Mechanics.Events.StoneEater;
using Mitaro.TreasureHunters.Game.Task.Signals;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class StoneEaterController : MonoBehaviour
    {
        /// <summary>
        /// Each value maps to one Spine animation name in PlayAnimation.
        /// </summary>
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
            VeryHappyEnd,
        }
        
        [Inject] private readonly SceneParamsRepository _sceneParamsRepository;
        [Inject] private readonly AnimatedTaskItemStartedSignal _animatedTaskItemStartedSignal;

        [SerializeField] private SkeletonAnimation _animator;
        [SerializeField] private StoneEaterCloud _cloud;

        /// <summary>
        /// Queue of task keys still to show. SetTasks stores the caller's list reference, so
        /// removals here change that same list object.
        /// </summary>
        private List<string> _tasks;
        private bool _isInitialized;
        private bool _isMouthOpen;
        private bool _isHappy;
        private StoneEater _stoneEaterPart;
        private Coroutine _idleCoroutine;
        /// <summary>
        /// Seconds the mouth stays frozen open. OpenMouthCoroutine counts it down each frame, and
        /// ResetOpenMouthTimer raises it back to 0.35 when another item arrives while the mouth is
        /// open.
        /// </summary>
        private float _openMouthTimer;

        /// <summary>
        /// Set true by SetTasks and ShowHappy, and set false only at the end of showing a task in
        /// ShowNextTargetCoroutine.
        /// </summary>
        public bool BlockUserActions;

        public void SetTasks(List<string> tasks, StoneEater stoneEaterPart)
        {
            // Repeated calls are ignored, so the queue, subscriptions and signal handler are set
            // up once.
            if (_isInitialized)
            {
                return;
            }

            _stoneEaterPart = stoneEaterPart;
            BlockUserActions = true;
            _isInitialized = true;
            _tasks = tasks;
            
            EventSubscriptions.Add<ShowStoneEater>();
            EventSubscriptions.Add<ShowTask>();
            EventSubscriptions.Add<ShowTaskOrWinAnimation>();

            _animatedTaskItemStartedSignal.Event += OpenMouth;
            
            SetUpSkin();

            // The character stays hidden until ShowCoroutine activates it.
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
            // A second call while the 2.7 s happy animation runs is dropped.
            if (_isHappy)
            {
                return;
            }

            _isHappy = true;
            BlockUserActions = true;
            StartCoroutine(ShowHappyCoroutine());
        }

        private IEnumerator ShowHappyCoroutine()
        {
            // Waits for a running eating animation to finish so that Happy does not cut it off.
            while (_isMouthOpen)
            {
                yield return new WaitForEndOfFrame();
            }

            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }

            SoundController.Play(SoundType.StoneEaterTongue);
            PlayAnimation(StoneEaterAnimation.Happy);
            yield return new WaitForSeconds(2.7f);

            _isHappy = false;
        }

        private void OpenMouth()
        {
            // While the mouth is already held open, another item only extends the hold instead of
            // restarting the animation.
            if (_isMouthOpen)
            {
                ResetOpenMouthTimer();
                return;
            }

            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }

            _isMouthOpen = true;
            StartCoroutine(OpenMouthCoroutine());
        }

        private void ResetOpenMouthTimer()
        {
            _openMouthTimer = 0.35f;
        }

        private IEnumerator OpenMouthCoroutine()
        {
            yield return new WaitForSeconds(0.05f);
            PlayAnimation(StoneEaterAnimation.Eating);
            SoundController.Play(SoundType.StoneEaterMouth);

            yield return new WaitForSeconds(0.25f);
            
            // After the 0.05 s delay and 0.25 s of the eating animation, timeScale 0 freezes the
            // skeleton with the mouth open.
            _animator.timeScale = 0;   

            // The hold lasts while _openMouthTimer stays above zero. For example, one reset to
            // 0.35 at 60 fps holds for about 21 frames.
            while (_openMouthTimer > 0f)
            {
                _openMouthTimer -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            _animator.timeScale = 1;
            
            yield return new WaitForSeconds(0.1f);

            // Idle is restarted only while task keys remain in the queue.
            if (_tasks.Count > 0)
            {
                Idle();
            }

            // Cleared last, so ShowHappyCoroutine waits until the mouth animation and any idle
            // restart are done.
            _isMouthOpen = false;
        }

        private void SetUpSkin()
        {
            var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            // The skeleton and the cloud get the same skin name: "meta" for any metaworld level
            // type and "normal" otherwise. These are the two cases StoneEaterCloud.SetSkin
            // handles.
            var skin = gameParams.LevelType.IsAnyMetaworld() ? "meta" : "normal";
            
            _animator.skeleton.SetSkin(skin);
            _cloud.SetSkin(skin);
        }

        private IEnumerator ShowNextTargetCoroutine()
        {
            // Waits out a running happy animation so the next target does not interrupt it.
            while (_isHappy)
            {
                yield return new WaitForEndOfFrame();
            }
            
            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }

            // With an empty queue, the very-happy start plays for 0.333 s and is followed by the
            // looping end animation. BlockUserActions is left unchanged on this path.
            if (_tasks.Count == 0)
            {
                PlayAnimation(StoneEaterAnimation.VeryHappyStart);
                SoundController.Play(SoundType.StoneEaterJoy);
                
                yield return new WaitForSeconds(0.333f);
                PlayAnimation(StoneEaterAnimation.VeryHappyEnd, true);
            }
            else
            {
                PlayAnimation(StoneEaterAnimation.GetFood);
                SoundController.Play(SoundType.StoneEaterFood);
                
                // The head key is passed to the cloud before removal, and the cloud looks it up by
                // key among the task controller's current targets.
                var task = _tasks[0];
                _cloud.ShowTask(task);
                _tasks.RemoveAt(0);
            
                EventPublisher.Publish(new StoneEaterShowedTask(task));
                // 1.8 s matches the cloud's own display time: pop-in by 0.4 s, hold to 1.5 s, then
                // a 0.3 s shrink.
                yield return new WaitForSeconds(1.8f);

                Idle();
                // Actions are unblocked only after the wait, so input stays blocked while the task
                // appears.
                BlockUserActions = false;
            }
        }

        private void Idle()
        {
            if (_idleCoroutine != null)
            {
                StopCoroutine(_idleCoroutine);
            }
            
            _idleCoroutine = StartCoroutine(IdleCoroutine());
        }

        /// <summary>
        /// An endless loop, ended only by StopCoroutine on _idleCoroutine. Random.Range with ints
        /// excludes the maximum, so the character holds still for 4 to 7 whole seconds and then
        /// plays the idle animation for 1.8 s.
        /// </summary>
        private IEnumerator IdleCoroutine()
        {
            while (true)
            {
                PlayAnimation(StoneEaterAnimation.Still);
                yield return new WaitForSeconds(Random.Range(4, 8));
                SoundController.Play(SoundType.StoneEaterEyes);
                PlayAnimation(StoneEaterAnimation.Idle);
                yield return new WaitForSeconds(1.8f);
            }
        }
        
        private IEnumerator ShowCoroutine()
        {
            // Moves to the stone eater part's position first, so that position's Y becomes the
            // landing target.
            transform.gameObject.transform.position = _stoneEaterPart.transform.position;
            _animator.gameObject.SetActive(true);
            PlayAnimation(StoneEaterAnimation.BeforeLanding);
            
            var targetY = transform.transform.position.y;
            // Starts at Y 600 and falls to the target in 0.3 s, switching to the landing animation
            // on arrival. At 0.933 s from the start it goes still, and 0.2 s later the first task
            // is shown.
            transform.transform.position = transform.transform.position.SetY(600f);
            transform.
                DOMoveY(targetY, 0.3f).
                SetEase(Ease.Linear).
                OnComplete(() => PlayAnimation(StoneEaterAnimation.Landing));
            
            SoundController.Play(SoundType.StoneEaterFall);
            yield return new WaitForSeconds(0.933f);
            
            PlayAnimation(StoneEaterAnimation.Still);
            yield return new WaitForSeconds(0.2f);

            ShowNextTarget();
        }

        /// <summary>
        /// Undoes the event subscriptions and the signal handler added in SetTasks.
        /// </summary>
        private void OnDestroy()
        {
            EventSubscriptions.Remove<ShowStoneEater>();
            EventSubscriptions.Remove<ShowTask>();
            EventSubscriptions.Remove<ShowTaskOrWinAnimation>();

            _animatedTaskItemStartedSignal.Event -= OpenMouth;
        }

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

            // Track 0 is replaced on each call, so a new animation cuts off the previous one. Only
            // VeryHappyEnd is played as a loop.
            _animator.state.SetAnimation(0, animationName, isLoop);
        }
    }
}
