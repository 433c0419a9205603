/*
 * Map button for the metaworld that appears once UserDataHolder reports IsLevelPassed(1, 1,
 * Normal). For the V2 metaworld type it always looks active; otherwise it reflects a lock, showing
 * a countdown and disabling its collider until the lock timer ends, which triggers UpdateState
 * again. Start does the first refresh and subscribes to the open event and the expiry signal, and
 * OnDestroy undoes all these subscriptions.
 */
using System;
using Map.Metaworld.EventHandlers;
using Map.Metaworld.Events;
using Metaworld;
using Metaworld.Signals;
using UnityEngine;
using Zenject;

namespace Map.Metaworld
{
    public class MetaworldButton : BaseAnchorButton
    {
        private const string SPRITE_NAME_ACTIVE = "metaworld_button";
        private const string SPRITE_NAME_INACTIVE = "metaworld_button_inactive";
        
        [Inject]
        private readonly IMetaworldController _metaworldController;

        [Inject]
        private readonly MetaworldExpiredSignal _metaworldExpiredSignal;

        [SerializeField]
        private TextMeshController _timer;

        [SerializeField]
        private GameObject _particles;

        [SerializeField]
        private tk2dSprite _sprite;

        [SerializeField]
        private BoxCollider _collider;

        private bool _isSubscribedToTimer;

        public override void UpdateState()
        {
            bool isActive = UserDataHolder.IsLevelPassed(1, 1, LevelType.Normal);
            gameObject.SetActive(isActive);

            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V2)
            {
                if (isActive)
                {
                    _sprite.SetSprite(SPRITE_NAME_ACTIVE);
                    _collider.enabled = true;
                    _particles.SetActive(true);
                    _timer.gameObject.SetActive(false);
                }

                // V2 returns here without touching the timer subscriptions.
                return;
            }

            if (isActive)
            {
                bool isLocked = _metaworldController.IsMetaworldLocked();
                // Locked means timer shown, particles hidden, inactive sprite and collider off;
                // unlocked is the reverse.
                _timer.gameObject.SetActive(isLocked);
                _particles.SetActive(!isLocked);
                _sprite.SetSprite(isLocked ? SPRITE_NAME_INACTIVE : SPRITE_NAME_ACTIVE);
                _collider.enabled = !isLocked;

                // The flag keeps the handlers from being added twice, and the current value is
                // drawn at once instead of waiting for the first tick.
                if (isLocked && !_isSubscribedToTimer)
                {
                    _isSubscribedToTimer = true;
                    _metaworldController.OnLockTimerTicked += OnTimerTicked;
                    _metaworldController.OnLockTimerEnded += OnTimerEnded;
                    UpdateTimer(_metaworldController.GetLockTimerValue());
                }
            }
            else if (_isSubscribedToTimer)
            {
                // Handlers are released here only when the button becomes hidden; an unlocked but
                // visible button stays subscribed.
                _isSubscribedToTimer = false;
                _metaworldController.OnLockTimerTicked -= OnTimerTicked;
                _metaworldController.OnLockTimerEnded -= OnTimerEnded;
            }
        }

        private void OnDestroy()
        {
            // Releases the timer handlers and the two subscriptions Start added.
            Unsubscribe();
            EventSubscriptions.Remove<OpenMetaworld>();
            _metaworldExpiredSignal.Event -= UpdateState;
        }

        private void Unsubscribe()
        {
            if (_isSubscribedToTimer)
            {
                _isSubscribedToTimer = false;
                _metaworldController.OnLockTimerTicked -= OnTimerTicked;
                _metaworldController.OnLockTimerEnded -= OnTimerEnded;
            }
        }

        private void Start()
        {
            UpdateState();
            EventSubscriptions.Add<OpenMetaworld>();
            _metaworldExpiredSignal.Event += UpdateState;
        }
        
        private void OnClick()
        {
            EventPublisher.Publish(new MetaworldButtonClicked());
        }

        private void OnTimerTicked(int seconds)
        {
            UpdateTimer(seconds);
        }

        private void OnTimerEnded()
        {
            UpdateState();
        }

        private void UpdateTimer(int value)
        {
            string timeUntilEndStr = string.Empty;
            // 3725 seconds becomes a TimeSpan of 1 h 2 min 5 s before formatting as hours, minutes
            // and seconds.
            timeUntilEndStr = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
            _timer.SetText(timeUntilEndStr);
        }
    }
}
