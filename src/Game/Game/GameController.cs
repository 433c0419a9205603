/*
 * Runs a level's startup and owns the exit and settings buttons. Initialize registers the game
 * event handlers, reads GameParams, reports the session and launch to the ads, popup, offer and
 * achievement controllers, publishes GameInitialized, then starts the intro coroutine. That
 * coroutine waits, publishes SceneInitialized, shows the LevelTask window and blocks until its
 * close callback fires. It then plays the field animation and the optional extra-moves animation,
 * and only after that sets IsFieldInitialized and publishes FieldInitializedEvent for
 * HandleFieldInitialized.
 */
using ABTests;
using Ads;
using Assets.Sources.EventBusSystem;
using DailyBonus;
using Game.AdditionalMoves;
using Game.Field;
using Game.FieldAnimations;
using Game.Game.Events;
using Game.Generation;
using Game.GPG.Achievements;
using GPG.Achievements;
using Language;
using Game.RegularOffers;
using Game.RegularOffers.AceInTheHole;
using Sound;
using PopupWindows;
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using RegularOffers;
using Scenes;
using Windows;
using Windows.Info;
using Windows.LevelTask;
using RegularOffers.AceInTheHole;
using Scenes.Events;

namespace Game.Game
{
    public class GameController : IInitializable, IDisposable
    {
        private readonly GameView _view;
        private readonly IWindowsController _windowsController;
        private readonly IAdsController _adsController;
        private readonly IPopupWindowsController _popupWindowsController;
        private readonly IFieldModel _fieldModel;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IScenesController _scenesController;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly IItemsPool _itemsPool;
        private readonly IFieldAnimationsController _fieldAnimationsController;
        private readonly IDailyBonusController _dailyBonusController;
        private readonly IAdditionalMovesAnimationsController _additionalMovesAnimationsController;
        private readonly IRegularOffersController _regularOffersController;
        private readonly IAchievementsHandler _achievementsHandler;
        /// <summary>
        /// Stays false until the whole startup sequence, level task window included, has finished.
        /// </summary>
        public bool IsFieldInitialized;
        /// <summary>
        /// Set once by the LevelTask window's close callback and never reset; the startup coroutine
        /// polls it.
        /// </summary>
        private bool _isLevelTaskWindowClosed;

        GameParams _params;
        
        public GameController(GameView view, IWindowsController windowsController, IAdsController adsController,
            IPopupWindowsController popupWindowsController, IFieldModel fieldModel, FieldGenerator fieldGenerator,
            IScenesController scenesController, SceneParamsHolder sceneParamsHolder, IItemsPool itemsPool,
            IFieldAnimationsController fieldAnimationsController, IDailyBonusController dailyBonusController,
            IAdditionalMovesAnimationsController additionalMovesAnimationsController, IRegularOffersController regularOffersController,
            IAchievementsHandler achievementsHandler)
        {
            _view = view;
            _windowsController = windowsController;
            _adsController = adsController;
            _popupWindowsController = popupWindowsController;
            _fieldModel = fieldModel;
            _fieldGenerator = fieldGenerator;
            _scenesController = scenesController;
            _sceneParamsHolder = sceneParamsHolder;
            _itemsPool = itemsPool;
            _fieldAnimationsController = fieldAnimationsController;
            _dailyBonusController = dailyBonusController;
            _additionalMovesAnimationsController = additionalMovesAnimationsController;
            _regularOffersController = regularOffersController;
            _achievementsHandler = achievementsHandler;
        }

        /// <summary>
        /// Opens the Info window as the mixer notice and passes the callback on through the window
        /// params.
        /// </summary>
        public void ShowMixWindow(Action callback)
        {
            _windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, callback));
        }

        /// <summary>
        /// Toggles exit and settings together; the bonus controller hides them while a bonus is
        /// selected and shows them again on unselect.
        /// </summary>
        public void ShowMenuButtons(bool value)
        {
            _view.ExitButton.SetActive(value);
            _view.SettingsButton.SetActive(value);
        }

        public void Initialize()
        {
            // Handlers are added before GameInitialized is published below, so
            // CreateInactiveWindowsWhenGameInitialized is already subscribed when it goes out.
            EventSubscriptions.Add<EventHandlers.RequestWinWindowEventHandler>();
            EventSubscriptions.Add<EventHandlers.HandleFieldInitialized>();
            EventSubscriptions.Add<EventHandlers.CreateInactiveWindowsWhenGameInitialized>();
            _params = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            _adsController.ReportSessionStarted();
            _popupWindowsController.IncreaseGamesCount();
            // Only paywall levels report their start to the AceInTheHole offer controller.
            if (_params.LevelType == LevelType.PayWall)
                _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).ReportUserStartedPaywallLevel();
            _achievementsHandler.UserLaunchedLevel();
            EventPublisher.Publish(new GameInitialized(_params));
            // Started on the view's MonoBehaviour because this controller is a plain class.
            _view.StartCoroutine(StartAnimationsCoroutine());
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.RequestWinWindowEventHandler>();
            EventSubscriptions.Remove<EventHandlers.HandleFieldInitialized>();
            EventSubscriptions.Remove<EventHandlers.CreateInactiveWindowsWhenGameInitialized>();
        }

        private IEnumerator StartAnimationsCoroutine()
        {
            // Timeline: 1 s, then SceneInitialized, 0.2 s, the LevelTask window, a wait of any
            // length until it closes, 0.1 s, then the field animation, so at least 1.3 s of fixed
            // delay comes before the field animates.
            yield return _view.StartCoroutine(InitializingSceneDelayCoroutine());
            yield return new WaitForSeconds(0.2f);
            _windowsController.OpenWindow(WindowType.LevelTask, new LevelTaskWindowParams(OnLevelTaskWindowClosed));
            // Polled every frame because the window reports closing only through
            // OnLevelTaskWindowClosed.
            while (_isLevelTaskWindowClosed == false)
                yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.1f);
            yield return _view.StartCoroutine(_fieldAnimationsController.AnimationCoroutine());
            // New items may appear only after the intro field animation has played.
            _itemsPool.AppearNewItems = true;
            
            // The extra-moves animation plays only when the level started with moves from the
            // daily bonus.
            if (_params.IsExtraMovesFromDailyBonus)
                yield return _additionalMovesAnimationsController.AnimationCoroutine();

            // These two steps come last so listeners see a fully set up field;
            // HandleFieldInitialized then starts a hint, a mix or the tutorial.
            IsFieldInitialized = true;
            EventPublisher.Publish(new FieldInitializedEvent());
        }

        private void OnLevelTaskWindowClosed()
        {
            _isLevelTaskWindowClosed = true;
        }

        /// <summary>
        /// A fixed 1 s delay comes before the game scene is announced as initialized.
        /// </summary>
        private IEnumerator InitializingSceneDelayCoroutine()
        {
            yield return new WaitForSeconds(1f);
            EventPublisher.Publish(new SceneInitialized(SceneId.Game));
        }
    }
}
