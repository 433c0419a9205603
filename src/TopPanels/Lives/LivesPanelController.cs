/*
 * Draws the lives counter on the top panel. In limited mode it shows a count with either a refill
 * timer or a full label; in unlimited mode it shows the other heart icon and a longer timer.
 * Lives-controller events are subscribed only while the object is enabled, and OnEnable redraws so
 * a re-enabled panel shows changes it missed. The click and mode-switch handlers stay registered
 * from Awake to OnDestroy.
 */
using Lives;
using TopPanels.Lives.Events;
using TopPanels.Lives.EventHandlers;
using UnityEngine;
using Zenject;

namespace TopPanels.Lives {
	public class LivesPanelController : TopPanelController {
		[Inject]
		private readonly ILivesController _livesController;
		[SerializeField]
		private TextMeshController Lives;
		[SerializeField]
		private TextMeshController Timer;
		[SerializeField]
		private TextMeshController Full;
		[SerializeField]
		private LivesMode Mode;
		[SerializeField]
		private GameObject Button;
		[SerializeField]
		private BoxCollider Collider;
		[SerializeField]
		private GameObject HeartIcon;
		[SerializeField]
		private GameObject UnlimitedHeartIcon;
		
		/// <summary>
		/// The limited position is used while the count text is visible; the unlimited one, further
		/// along x, is used while the count text is hidden.
		/// </summary>
		private static readonly Vector3 LIMITED_TIMER_POSITION = new Vector3(7.2f, -0.8f, -2.0f);
		private static readonly Vector3 UNLIMITED_TIMER_POSITION = new Vector3(16.0f, -0.8f, -2.0f);
		
		/// <summary>
		/// In limited mode, five shown lives turn off the timer, button and collider and show the
		/// full label, so clicks stop; below five the timer shows. Both branches end by writing the
		/// current timer value.
		/// </summary>
		public void UpdatePanel() {
			if (!_livesController.IsUnlimitedLives()) {
				int lives = GetLives();
				bool isFull = lives == 5;
				Timer.gameObject.SetActive(!isFull);
				Full.gameObject.SetActive(isFull);
				Lives.gameObject.SetActive(true);
				Lives.SetText(lives.ToString());
				Button.SetActive(!isFull);
				Collider.enabled = !isFull;
				HeartIcon.SetActive(true);
				UnlimitedHeartIcon.SetActive(false);
				Timer.transform.localPosition = LIMITED_TIMER_POSITION;
			} else {
				Timer.gameObject.SetActive(true);
				Full.gameObject.SetActive(false);
				Lives.gameObject.SetActive(false);
				Button.SetActive(false);
				Collider.enabled = false;
				HeartIcon.SetActive(false);
				UnlimitedHeartIcon.SetActive(true);
				Timer.transform.localPosition = UNLIMITED_TIMER_POSITION;
			}
			UpdateTimer(_livesController.GetTimer());
		}

		public void SwitchMode(LivesMode mode) {
			Mode = mode;
			UpdatePanel();
		}
		
		private void Awake() {
			EventSubscriptions.Add<LivesPanelClickEventHandler>();
			EventSubscriptions.Add<SwitchLivesModeEventHandler>();
		}

		private void OnDestroy() {
			EventSubscriptions.Remove<LivesPanelClickEventHandler>();
			EventSubscriptions.Remove<SwitchLivesModeEventHandler>();
		}

		private void OnDisable() {
			_livesController.OnTimerTicked -= OnTimerTicked;
			_livesController.OnLivesCountChanged -= OnLivesCountChanged;
			_livesController.OnLivesTimerTypeChanged -= OnLivesTimerTypeChanged;
		}
		
		private void OnEnable() {
			_livesController.OnTimerTicked += OnTimerTicked;
			_livesController.OnLivesCountChanged += OnLivesCountChanged;
			_livesController.OnLivesTimerTypeChanged += OnLivesTimerTypeChanged;
			UpdatePanel();
		}

		/// <summary>
		/// Limited mode writes two-digit minutes and seconds, so 125 gives 02:05 and 3600 gives
		/// 60:00; unlimited mode uses the HhMmSs timer format.
		/// </summary>
		private void UpdateTimer(int value) {
			string output = string.Empty;

			if (!_livesController.IsUnlimitedLives()) {
				int min = value / 60;
				int sec = value % 60;
				output = string.Format("{0}:{1}", min.ToString("D2"), sec.ToString("D2"));
			} else {
				output = new System.TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
			}

			Timer.SetText(output);
		}
		
		private void OnTimerTicked(int seconds) {
			UpdateTimer(seconds);	
		}

		private void OnLivesCountChanged() {
			UpdatePanel();
		}

		private void OnLivesTimerTypeChanged(LivesTimerType type) {
			UpdatePanel();
		}
		
		/// <summary>
		/// Ignores clicks at five shown lives, the same state in which UpdatePanel disables the
		/// collider.
		/// </summary>
		private void MouseClick() {
			if (GetLives() == 5) {
				return;
			}
			
			EventPublisher.Publish(new LivesPanelClickEvent());
		}

		private int GetLives() {
			// Outside Real mode, one extra life is shown, capped at 5, e.g. 3 shows as 4.
			return Mode == LivesMode.Real ? _livesController.GetLivesCount() : Mathf.Min(_livesController.GetLivesCount() + 1, LivesController.MAX_LIVES);
		}
	}
}
