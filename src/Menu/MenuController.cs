/*
 * Drives the main menu's lifetime. Initialize subscribes the menu's event handlers, announces the
 * scene, animates the buttons only while IsMenuLogoAnimated is false, shows the update button when
 * an update is already known and finally publishes MenuInitialized. Dispose unsubscribes them and
 * marks the logo as animated, which sends later visits down the static path here and in
 * MenuLoaded.
 */
using System;
using System.Collections;
using ApplicationUpdate;
using CrossPromo;
using DG.Tweening;
using EventHandlers;
using GPG.Achievements;
using Menu.EventHandlers;
using Menu.Events;
using Scenes.Events;
using UnityEngine;
using Zenject;

namespace Menu {
    public class MenuController : IMenuController, IInitializable, IDisposable {
        readonly MenuView _view;
        readonly Social.ISocialController _socialController;
        readonly CrossPromoController _crossPromoController;
        readonly IApplicationUpdateController _applicationUpdateController;

        #region Mono
        
        public MenuController(MenuView view, Social.ISocialController socialController, CrossPromoController crossPromoController, IApplicationUpdateController applicationUpdateController) {
            _view = view;
            _socialController = socialController;
            _crossPromoController = crossPromoController;
            _applicationUpdateController = applicationUpdateController;
        }

        public void Initialize() {
            EventSubscriptions.Add<HandlePlayButtonClick>();
            EventSubscriptions.Add<MenuLoaded>();
            EventSubscriptions.Add<ShowApplicationUpdateButton>();
            EventSubscriptions.Add<ShowApplicationUpdateWindow>();
            EventSubscriptions.Add<CreateInactiveWindowsWhenMenuInitialized>();

            EventPublisher.Publish(new SceneInitialized(Scenes.SceneId.Menu));
            
            if (!UserDataHolder.IsMenuLogoAnimated) 
                AnimateButtons();
             if (_applicationUpdateController.IsUpdateAvailable)
                ShowApplicationUpdateButton();
            
            // Published last, after CreateInactiveWindowsWhenMenuInitialized is subscribed, so
            // that handler receives it.
            EventPublisher.Publish(new MenuInitialized());
        }

        public void Dispose() {
            EventSubscriptions.Remove<HandlePlayButtonClick>();
            EventSubscriptions.Remove<MenuLoaded>();
            EventSubscriptions.Remove<ShowApplicationUpdateButton>();
            EventSubscriptions.Remove<ShowApplicationUpdateWindow>();
            EventSubscriptions.Remove<CreateInactiveWindowsWhenMenuInitialized>();
            
            // Set only on leaving, so the current visit keeps the animated path for its whole
            // lifetime.
            UserDataHolder.IsMenuLogoAnimated = true;
        }

        #endregion

        public void ShowApplicationUpdateButton() {
            _view.ApplicationUpdateButton.SetActive(true);
        }

        void AnimateButtons() {
            _view.StartCoroutine(AnimateButtonsCoroutine());
        }

        IEnumerator AnimateButtonsCoroutine() {
            // Buttons are shrunk to zero at once so they stay hidden during the initial pause.
            _view.ButtonsTransforms.ForEach(c => c.localScale = Vector3.zero);

            yield return new WaitForSeconds(_view.PauseBeforeButtonsAnimation);
            // Tweens start 0.2 seconds apart and each lasts 0.7; with a pause of 0.5 and three
            // buttons they start at 0.5, 0.7 and 0.9 seconds and the last settles at 1.6.
            foreach (var button in _view.ButtonsTransforms) {
                button
                    .DOScale(1f, 0.7f)
                    .SetEase(Ease.OutBack);
                
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
