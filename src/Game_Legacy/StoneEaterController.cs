/*
 * Runs a Spine-animated character that drops onto the field, hands out the level's tasks one at a
 * time through its cloud, opens its mouth when a flying task icon signal fires, and celebrates
 * once the task list is empty. SetTasks must run first: it stores the list and the field part,
 * subscribes to events and the signal, sets the skin and hides the skeleton. Show then plays the
 * landing and calls ShowNextTarget, which shows one task per call. The coroutines coordinate
 * through shared flags: ShowHappy waits while _isMouthOpen, CoShowNextTarget waits while _isHappy,
 * and the idle loop is kept in one restartable handle.
 */
namespace Game_Legacy
{
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using Game_Legacy;
	using Game_Legacy.Tasks.Signals;
	using Scenes_Legacy;
	using Scenes_Legacy.SceneParams;
	using Sounds;
	using Spine.Unity;
	using UnityEngine;
	using Utils.Extensions;
	using Utils.Extensions.Coroutines;
	using Zenject;
	using Event = Game_Legacy.Mechanics.Events;
	using Handlers = Game_Legacy.Mechanics.EventHandlers;

	public class StoneEaterController : MonoBehaviour
	{
		/// <summary>
		/// PlayAnimation maps each value to one Spine animation name.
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

		/// <summary>
		/// OpenMouth is added to this signal in SetTasks and removed in OnDestroy only when
		/// _isSubscribed shows it was added.
		/// </summary>
		[Inject] FlyingTaskIconRunSignal _flyingTaskIconRunSignal;

		/// <summary>
		/// Only SetTasks sets this, and once it is true any later SetTasks call returns without
		/// doing anything.
		/// </summary>
		public bool IsActive
		{
			get;
			private set;
		}

		/// <summary>
		/// Set in SetTasks and ShowHappy, and cleared only after a task has been shown in
		/// CoShowNextTarget.
		/// </summary>
		public bool BlockUserActions;

		[SerializeField]
		SkeletonAnimation _animator;
		[SerializeField]
		StoneEaterCloud _cloud;

		/// <summary>
		/// Holds the caller's list by reference, so removing shown tasks also shrinks the list the
		/// caller passed in.
		/// </summary>
		List<string> _tasks;
		bool _isMouthOpen;
		bool _isHappy;
		StoneEater _stoneEaterPart;
		Coroutine _idleCoroutine;
		/// <summary>
		/// Seconds the mouth stays frozen open; it is counted down in OpenMouthCoroutine and raised
		/// only by ResetOpenMouthTimer.
		/// </summary>
		float _openMouthTimer;
		bool _isSubscribed;

		/// <summary>
		/// Must run before Show, ShowNextTarget or GetMouthPosition, which all read the list or the
		/// part stored here.
		/// </summary>
		public void SetTasks(List<string> tasks, StoneEater stoneEaterPart)
		{
			if (IsActive)
			{
				return;
			}

			_stoneEaterPart = stoneEaterPart;
			BlockUserActions = true;
			IsActive = true;
			_tasks = tasks;
			EventSubscriptions.Add<Handlers.StoneEater.ShowStoneEater>();
			EventSubscriptions.Add<Handlers.StoneEater.ShowTask>();
			EventSubscriptions.Add<Handlers.StoneEater.ShowTaskOrWinAnimation>();
			_flyingTaskIconRunSignal += OpenMouth;
			_isSubscribed = true;
			SetUpSkin();
			// The skeleton stays hidden until CoShow turns it on for the drop.
			_animator.gameObject.SetActive(false);
		}

		public void Show()
		{
			CoShow().Execute(this);
		}

		/// <summary>
		/// onFinished is invoked after either branch of CoShowNextTarget, including the empty-list
		/// celebration.
		/// </summary>
		public void ShowNextTarget(System.Action onFinished)
		{
			CoShowNextTarget(onFinished).Execute(this);
		}

		public void ShowHappy()
		{
			// _isHappy stays true for the whole happy animation, so calls made while it plays are
			// ignored.
			if (_isHappy)
			{
				return;
			}

			_isHappy = true;
			BlockUserActions = true;
			StartCoroutine(ShowHappyCoroutine());
		}

		public Vector3 GetMouthPosition()
		{
			// Offsets the part's position by 20 units on X and -65 on Y.
			return _stoneEaterPart.transform.position.AddXY(20F, -65F);
		}

		IEnumerator ShowHappyCoroutine()
		{
			// Waits for the eating sequence to end so the happy animation does not cut it off.
			while (_isMouthOpen)
			{
				yield return new WaitForEndOfFrame();
			}

			if (_idleCoroutine != null)
			{
				StopCoroutine(_idleCoroutine);
			}

			SoundsPlayer.Play(SoundId.StoneEaterTongue);
			PlayAnimation(StoneEaterAnimation.Happy);
			// _isHappy is cleared only after this delay, which also holds CoShowNextTarget in its
			// wait loop for that time.
			yield return new WaitForSeconds(2.7f);
			_isHappy = false;
		}

		void OpenMouth()
		{
			// An icon that arrives while the mouth is already open only extends the hold instead
			// of starting a second coroutine.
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

		void ResetOpenMouthTimer()
		{
			_openMouthTimer = 0.35F;
		}

		IEnumerator OpenMouthCoroutine()
		{
			// Timeline: 0.05 s, then the eating animation and sound, then after 0.25 s the
			// skeleton is frozen with timeScale 0 so the mouth stays open.
			yield return new WaitForSeconds(0.05f);
			PlayAnimation(StoneEaterAnimation.Eating);
			SoundsPlayer.Play(SoundId.StoneEaterMouth);

			yield return new WaitForSeconds(0.25f);
			_animator.timeScale = 0;

			// Only ResetOpenMouthTimer raises the timer, and it runs only for an OpenMouth that
			// arrives while the mouth is open; otherwise the loop exits at once. Example: a second
			// icon sets 0.35, so the freeze lasts about 0.35 s.
			while (_openMouthTimer > 0)
			{
				_openMouthTimer -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			_animator.timeScale = 1;
			yield return new WaitForSeconds(0.1f);

			// With tasks left it goes back to idle; with none, no idle loop is started, so the
			// celebration animation is not replaced.
			if(_tasks.Count > 0) { Idle(); }
			_isMouthOpen = false;
		}

		void SetUpSkin()
		{
			// Uses the "meta" skin for any metaworld level type and "normal" otherwise, and gives
			// the cloud the same skin.
			var skin = SceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Match3).LevelType.IsAnyMetaworld() ? "meta" : "normal";
			_animator.skeleton.SetSkin(skin);
			_cloud.SetSkin(skin);
		}

		IEnumerator CoShowNextTarget(System.Action onFinished)
		{
			// Lets a running happy animation finish before the next task or the celebration
			// begins.
			while (_isHappy)
			{
				yield return new WaitForEndOfFrame();
			}

			if (_idleCoroutine != null)
			{
				StopCoroutine(_idleCoroutine);
			}

			// An empty list means every task has been handed out: a 0.333 s start animation, then
			// the looping end animation. BlockUserActions is left as it was.
			if (_tasks.Count == 0)
			{
				PlayAnimation(StoneEaterAnimation.VeryHappyStart);
				SoundsPlayer.Play(SoundId.StoneEaterJoy);
				yield return new WaitForSeconds(0.333f);
				PlayAnimation(StoneEaterAnimation.VeryHappyEnd, true);
			}
			else
			{
				PlayAnimation(StoneEaterAnimation.GetFood);
				SoundsPlayer.Play(SoundId.StoneEaterFood);
				// Takes the first remaining task, shows it in the cloud, removes it from the list
				// and publishes it, so each call advances the queue by one.
				var task = _tasks[0];
				_cloud.ShowTask(task);
				_tasks.RemoveAt(0);
				EventPublisher.Publish(new Event.StoneEater.StoneEaterShowedTask(task));

				yield return new WaitForSeconds(1.8f);
				Idle();
				// Input is unblocked only after the 1.8 s get-food animation.
				BlockUserActions = false;
			}

			if (onFinished != null)
			{
				onFinished();
			}
		}

		void Idle()
		{
			if (_idleCoroutine != null)
			{
				StopCoroutine(_idleCoroutine);
			}

			// Keeps one idle loop: any running one is stopped before the new handle is stored.
			_idleCoroutine = StartCoroutine(IdleCoroutine());
		}

		IEnumerator IdleCoroutine()
		{
			while (true)
			{
				PlayAnimation(StoneEaterAnimation.Still);
				// Uses the integer overload, so the pause is a whole number of seconds from 4 to
				// 7, because the upper bound is excluded.
				yield return new WaitForSeconds(Random.Range(4, 8));
				SoundsPlayer.Play(SoundId.StoneEaterEyes);
				PlayAnimation(StoneEaterAnimation.Idle);
				yield return new WaitForSeconds(1.8f);
			}
		}

		IEnumerator CoShow()
		{
			// Snaps to the field part, records that Y, starts 600 units higher and falls back in
			// 0.3 s; the landing animation starts when the tween completes.
			this.gameObject.transform.position = _stoneEaterPart.transform.position;
			_animator.gameObject.SetActive(true);
			PlayAnimation(StoneEaterAnimation.BeforeLanding);
			var targetY = transform.position.y;
			transform.position = transform.position.AddY(600F);
			transform.DOMoveY(targetY, 0.3F).SetEase(Ease.Linear)
				.OnComplete(() => PlayAnimation(StoneEaterAnimation.Landing));

			SoundsPlayer.Play(SoundId.StoneEaterFall);
			// After the landing settles, the character holds still briefly and then shows the
			// first task.
			yield return new WaitForSeconds(0.933F);
			PlayAnimation(StoneEaterAnimation.Still);
			yield return new WaitForSeconds(0.2F);
			ShowNextTarget(null);
		}

		void OnDestroy()
		{
			// The event handlers are removed unconditionally; the signal is removed only if
			// SetTasks added it.
			EventSubscriptions.Remove<Handlers.StoneEater.ShowStoneEater>();
			EventSubscriptions.Remove<Handlers.StoneEater.ShowTask>();
			EventSubscriptions.Remove<Handlers.StoneEater.ShowTaskOrWinAnimation>();

			if (_isSubscribed)
			{
				_flyingTaskIconRunSignal -= OpenMouth;
				_isSubscribed = false;
			}
		}

		void PlayAnimation(StoneEaterAnimation animation, bool isLoop = false)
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

			// Sets track 0, replacing whatever animation is playing there.
			_animator.state.SetAnimation(0, animationName, isLoop);
		}
	}
}
