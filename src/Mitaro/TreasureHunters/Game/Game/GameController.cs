/*
 * Runs the game scene's start-up. Initialize subscribes the win and start-up handlers, reports the
 * session to ads, popups, offers and achievements, and publishes GameInitialized. It then starts a
 * coroutine that publishes SceneInitialized after 1 s, opens the level task window and polls until
 * that window's close callback fires. The coroutine then plays the field animations, lets new
 * items appear, and finally sets IsFieldInitialized and publishes FieldInitializedEvent. The bonus
 * controller calls ShowMenuButtons to hide and restore the exit and settings buttons.
 */
using System;
using System.Collections;
using Mitaro.TreasureHunters.Ads;
using Mitaro.TreasureHunters.Game.AdditionalMoves;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.FieldAnimations;
using Mitaro.TreasureHunters.Game.Game.EventHandlers;
using Mitaro.TreasureHunters.Game.Game.Events;
using Mitaro.TreasureHunters.DailyBonus;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.PopupWindows;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Windows.LevelTask;
using Mitaro.TreasureHunters.Windows;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.GPG.Achievements;

namespace Mitaro.TreasureHunters.Game.Game
{
  public class GameController : IInitializable, IDisposable
  {
    /// <summary>
    /// Set true only at the end of StartAnimationsCoroutine, just before FieldInitializedEvent is
    /// published.
    /// </summary>
    public bool IsFieldInitialized;

    readonly GameView _view;
    readonly IWindowsController _windowsController;
    readonly IAdsController _adsController;
    readonly IPopupWindowsController _popupWindowsController;
    readonly IFieldModel _fieldModel;
    readonly FieldGenerator _fieldGenerator;
    readonly IScenesController _scenesController;
    readonly SceneParamsRepository _sceneParamsRepository;
    readonly IItemsPool _itemsPool;
    readonly IFieldAnimationsController _fieldAnimationsController;
    readonly IDailyBonusController _dailyBonusController;
    readonly IAdditionalMovesAnimationsController _additionalMovesAnimationsController;
    readonly IRegularOffersController _regularOffersController;
    readonly IAchievementsHandler _achievementsHandler;

    /// <summary>
    /// Set by the level task window's close callback and never reset, so the wait loop runs once
    /// per controller.
    /// </summary>
    bool _isLevelTaskWindowClosed;
    GameParams _params;

    public GameController(
      GameView view,
      IWindowsController windowsController,
      IAdsController adsController,
      IPopupWindowsController popupWindowsController,
      IFieldModel fieldModel,
      FieldGenerator fieldGenerator,
      IScenesController scenesController,
      SceneParamsRepository sceneParamsRepository,
      IItemsPool itemsPool,
      IFieldAnimationsController fieldAnimationsController,
      IDailyBonusController dailyBonusController,
      IAdditionalMovesAnimationsController additionalMovesAnimationsController,
      IRegularOffersController regularOffersController,
      IAchievementsHandler achievementsHandler
    ) {
      _view = view;
      _windowsController = windowsController;
      _adsController = adsController;
      _popupWindowsController = popupWindowsController;
      _fieldModel = fieldModel;
      _fieldGenerator = fieldGenerator;
      _scenesController = scenesController;
      _sceneParamsRepository = sceneParamsRepository;
      _itemsPool = itemsPool;
      _fieldAnimationsController = fieldAnimationsController;
      _dailyBonusController = dailyBonusController;
      _additionalMovesAnimationsController = additionalMovesAnimationsController;
      _regularOffersController = regularOffersController;
      _achievementsHandler = achievementsHandler;
    }

    /// <summary>
    /// Opens the mixer info window; the callback is handed on in the window params.
    /// </summary>
    public void ShowMixWindow(Action callback) {
      _windowsController.OpenWindow(WindowType.Info, new Windows.Info.InfoWindowParams(Windows.Info.InfoWindowType.Mixer, callback));
    }

    /// <summary>
    /// Toggles the exit and settings buttons together; the bonus controller hides them while a
    /// bonus is selected.
    /// </summary>
    public void ShowMenuButtons(bool value) {
      _view.ExitButton.SetActive(value);
      _view.SettingsButton.SetActive(value);
    }

    public void Initialize() {
      // Subscriptions come before the GameInitialized publish below, so
      // CreateInactiveWindowsWhenGameInitialized can receive it. Dispose removes the same three
      // handlers.
      EventSubscriptions.Add<RequestWinWindowEventHandler>();
      EventSubscriptions.Add<EventHandlers.HandleFieldInitialized>();
      EventSubscriptions.Add<CreateInactiveWindowsWhenGameInitialized>();

      _params = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

      _adsController.ReportSessionStarted();
      _popupWindowsController.IncreaseGamesCount();

      // Only paywall levels report to the ace-in-the-hole offer.
      if(_params.LevelType == LevelType.PayWall) {
        _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).ReportUserStartedPaywallLevel();
      }

      _achievementsHandler.UserLaunchedLevel();

      EventPublisher.Publish(new GameInitialized(_params));

      _view.StartCoroutine(StartAnimationsCoroutine());
    }

    public void Dispose() {
      EventSubscriptions.Remove<RequestWinWindowEventHandler>();
      EventSubscriptions.Remove<EventHandlers.HandleFieldInitialized>();
      EventSubscriptions.Remove<CreateInactiveWindowsWhenGameInitialized>();
    }

    IEnumerator StartAnimationsCoroutine() {
      yield return _view.StartCoroutine(InitializingSceneDelayCoroutine());

      // The fixed waits add up to 1.3 s: 1 s before SceneInitialized, 0.2 s here and 0.1 s after
      // the task window closes.
      yield return new WaitForSeconds(0.2f);

      _windowsController.OpenWindow(WindowType.LevelTask,
                                    new LevelTaskWindowParams(OnLevelTaskWindowClosed));
      // Polled at each end of frame; if OnLevelTaskWindowClosed is never called, the intro stops
      // here and the field is never marked initialized.
      while(!_isLevelTaskWindowClosed) {
        yield return new WaitForEndOfFrame();
      }

      yield return new WaitForSeconds(0.1f);

      yield return _view.StartCoroutine(_fieldAnimationsController.AnimationCoroutine());

      // Enabled only after the opening field animation has finished.
      _itemsPool.AppearNewItems = true;

      // The extra-moves animation plays only when the level was started with daily-bonus moves.
      if(_params.IsExtraMovesFromDailyBonus) {
        yield return _additionalMovesAnimationsController.AnimationCoroutine();
      }

      IsFieldInitialized = true;
      EventPublisher.Publish(new FieldInitializedEvent());
    }

    void OnLevelTaskWindowClosed() {
      _isLevelTaskWindowClosed = true;
    }

    IEnumerator InitializingSceneDelayCoroutine() {
      yield return new WaitForSeconds(1);
      EventPublisher.Publish(new SceneInitialized(SceneId.Game));
    }
  }
}
