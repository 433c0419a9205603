/*
 * Turns Unity's application pause callbacks into notifications for the whole app. Initialize keeps
 * the PauseView alive across scene loads and hooks its pause callback. Each callback outside the
 * preloader first sends an analytics deactivate or activate event. It then notifies listeners in
 * three ways, in a fixed order: the public Action properties, an EventPublisher message and a
 * Zenject signal. On resume it also publishes OnDataUpdatedAfterUnpause and fires its signal,
 * after the unpause notifications.
 */
using System;
using Analytics.Main;
using Pause.Events;
using Pause.Signals;
using Scenes;
using UnityEngine;
using Zenject;

namespace Pause
{
    public class PauseController : IPauseController, IInitializable
    {
        private readonly IScenesController _scenesController;
        private readonly IMainAnalyticsController _mainAnalyticsController;

        private readonly PauseView _view;

        private readonly OnApplicationPausedSignal.Trigger _onApplicationPausedSignal;
        private readonly OnApplicationUnpausedSignal.Trigger _onApplicationUnpausedSignal;
        private readonly OnDataUpdatedAfterSignal.Trigger _onDataUpdatedAfterSignal;

        /// <summary>
        /// These callbacks are optional, since they are invoked with a null-conditional call and
        /// may stay unset.
        /// </summary>
        public Action OnApplicationPaused { get; set; }
        public Action OnApplicationUnpaused { get; set; }

        public PauseController(IScenesController scenesController, IMainAnalyticsController mainAnalyticsController,
            PauseView view, OnApplicationPausedSignal.Trigger onApplicationPausedSignal,
            OnApplicationUnpausedSignal.Trigger onApplicationUnpausedSignal, OnDataUpdatedAfterSignal.Trigger onDataUpdatedAfterSignal)
        {
            _scenesController = scenesController;
            _mainAnalyticsController = mainAnalyticsController;

            _view = view;

            _onApplicationPausedSignal = onApplicationPausedSignal;
            _onApplicationUnpausedSignal = onApplicationUnpausedSignal;
            _onDataUpdatedAfterSignal = onDataUpdatedAfterSignal;
        }

        public void Initialize()
        {
            // Without DontDestroyOnLoad, the next scene load would destroy the view, and with it
            // the pause callback.
            UnityEngine.Object.DontDestroyOnLoad(_view);
            _view.OnApplicationPauseAction = ApplicationPaused;
        }

        private void ApplicationPaused(bool isPaused)
        {
            // Pause changes in the preloader scene are ignored completely, with no analytics and
            // no notifications.
            if (_scenesController.CurrentScene == SceneId.Preloader) { return; }

            if (isPaused)
            {
                _mainAnalyticsController.SendAppDeactivateSystemEvent();
                InvokeApplicationPaused();
            }
            else
            {
                _mainAnalyticsController.SendAppActivateSystemEvent();
                InvokeApplicationUnpaused();
                // Sent after InvokeApplicationUnpaused, so unpause listeners run before
                // data-updated listeners.
                EventPublisher.Publish(new OnDataUpdatedAfterUnpause());
                _onDataUpdatedAfterSignal.Fire();
            }
        }

        private void InvokeApplicationPaused()
        {
            // The order is fixed: the Action callback first, then the published event, then the
            // signal.
            OnApplicationPaused?.Invoke();
            EventPublisher.Publish(new OnApplicationPausedEvent());
            _onApplicationPausedSignal.Fire();
        }

        private void InvokeApplicationUnpaused()
        {
            OnApplicationUnpaused?.Invoke();
            EventPublisher.Publish(new OnApplicationUnpausedEvent());
            _onApplicationUnpausedSignal.Fire();
        }
    }
}
