/*
 * Map button for the metaworld. UpdateState shows it once IsLevelPassed(1, 1, LevelType.Normal)
 * holds. For the V2 metaworld type, a visible button is always active and has no timer. Otherwise
 * the lock state chooses the sprite, collider, particles and a countdown fed by the controller's
 * tick events. Ticks update the text, and the end event reruns UpdateState. Start subscribes to
 * the expiry signal and the OpenMetaworld handler, and OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Metaworld.Signals;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Map.Metaworld;
using Mitaro.TreasureHunters.Map.Metaworld.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Metaworld
{
    public class MetaworldButton : BaseAnchorButton
    {
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private readonly MetaworldExpiredSignal _metaworldExpiredSignal;

        [SerializeField] private TextMeshController _timer;
        [SerializeField] private GameObject _particles;
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private BoxCollider _collider;

        const string SPRITE_NAME_ACTIVE = "metaworld_button";
        const string SPRITE_NAME_INACTIVE = "metaworld_button_inactive";

        /// <summary>
        /// Guards the tick and end subscriptions so they are added at most once.
        /// </summary>
        private bool _isSubscribedToTimer;

        public override void UpdateState()
        {
            var isOfferAvailable = UserDataHolder.IsLevelPassed(1, 1, LevelType.Normal);
            gameObject.SetActive(isOfferAvailable);
            
            // The V2 type returns before the lock logic, so no timer subscription is made on this
            // path.
            if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V2)
            {
                if (isOfferAvailable)
                {
                    _sprite.SetSprite(SPRITE_NAME_ACTIVE);
                    _collider.enabled = true;
                    _particles.SetActive(true);
                    _timer.gameObject.SetActive(false);
                }
                
                return;
            }
            
            if (isOfferAvailable)
            {
                // While locked, the timer shows, particles hide, the inactive sprite is used and
                // clicks are blocked by disabling the collider.
                var isLocked = _metaworldController.IsMetaworldLocked();

                _timer.gameObject.SetActive(isLocked);
                _particles.SetActive(!isLocked);

                _sprite.SetSprite(isLocked ? SPRITE_NAME_INACTIVE : SPRITE_NAME_ACTIVE);
                _collider.enabled = !isLocked;

                // Subscribes only on the first locked update, and shows the current lock value at
                // once rather than waiting for the first tick.
                if (isLocked && !_isSubscribedToTimer)
                {
                    _isSubscribedToTimer = true;
                    _metaworldController.OnLockTimerTicked += OnTimerTicked;
                    _metaworldController.OnLockTimerEnded += OnTimerEnded;
                    
                    UpdateTimer(_metaworldController.GetLockTimerValue());
                }
            }
            else
            {
                // A hidden button drops its timer subscriptions. An unlocked, visible button keeps
                // them.
                if (_isSubscribedToTimer)
                {
                    _isSubscribedToTimer = false;
                    _metaworldController.OnLockTimerTicked -= OnTimerTicked;
                    _metaworldController.OnLockTimerEnded -= OnTimerEnded;
                }
            }
        }


        /// <summary>
        /// Reverses what Start and UpdateState set up.
        /// </summary>
        private void OnDestroy() {
            Unsubscribe();
            EventSubscriptions.Remove<EventHandlers.OpenMetaworld>();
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
            EventSubscriptions.Add<EventHandlers.OpenMetaworld>();
            _metaworldExpiredSignal.Event += UpdateState;
        }

        void OnClick() {
            EventPublisher.Publish(new MetaworldButtonClicked());
        }

        void OnTimerTicked(int seconds)
        {
            UpdateTimer(seconds);
        }

        void OnTimerEnded()
        {
            UpdateState();
        }

        void UpdateTimer(int value)
        {
            var result = string.Empty;
            // Converts whole seconds to a timer string. For example, 3725 becomes a span of 1
            // hour, 2 minutes and 5 seconds.
            result = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
            _timer.SetText(result);
        }
    }
}
