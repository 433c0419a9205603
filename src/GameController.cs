/*
 * Starts a level in the game scene. Initialize registers seven event handlers, reads the
 * GameParams, reports the session start, games count, paywall level start when relevant and level
 * launch, then starts the intro coroutine. The coroutine waits 1 second and publishes
 * SceneInitializedEvent, waits 0.2 seconds, opens the level task window and polls each frame until
 * its close callback sets a flag. It then waits 0.1 seconds, runs the field animation and allows
 * new items to appear. If the daily bonus grants additional moves, it resets them and plays their
 * animation. Last, it marks the field initialized and publishes FieldInitialized. Dispose removes
 * the same seven handlers.
 */
using Windows;
using Zenject;
using System;
using EventHandlers;
using EventHandlers.GameEventHandlers;
using System.Collections;
using Events;
using Events.GameEvents;
using UnityEngine;

public class GameController : IInitializable, IDisposable
{
    /// <summary>
    /// Stays false for the whole intro sequence and becomes true only at the end of
    /// StartAnimationsCoroutine.
    /// </summary>
    public bool IsFieldInitialized = false;
    private readonly GameView _view;
    private readonly IWindowsController _windowsController;
    private readonly IAdsController _adsController;
    private readonly IPopupWindowsController _popupWindowsController;
    private readonly Field _field;
    private readonly FieldGenerator _fieldGenerator;
    private readonly IScenesController _scenesController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IItemsPool _itemsPool;
    private readonly IFieldAnimationsController _fieldAnimationsController;
    private readonly IDailyBonusController _dailyBonusController;
    private readonly IAdditionalMovesAnimationsController _additionalMovesAnimationsController;
    private readonly IRegularOffersController _regularOffersController;
    private readonly IAchievementsHandler _achievementsHandler;

    /// <summary>
    /// Set only by the level task window's close callback. The intro coroutine waits on it.
    /// </summary>
    private bool _isLevelTaskWindowClosed;
    private GameParams _params;

    public GameController(GameView view, IWindowsController windowsController, IAdsController adsController, 
        IPopupWindowsController popupWindowsController, Field field, FieldGenerator fieldGenerator, 
        IScenesController scenesController, SceneParamsRepository sceneParamsRepository, IItemsPool itemsPool,
        IFieldAnimationsController fieldAnimationsController, IDailyBonusController dailyBonusController,
        IAdditionalMovesAnimationsController additionalMovesAnimationsController, IRegularOffersController regularOffersController,
        IAchievementsHandler achievementsHandler)
    {
        _view = view;
        _windowsController = windowsController;
        _adsController = adsController;
        _popupWindowsController = popupWindowsController;
        _field = field;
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

    public void ShowMixWindow(Action callback)
    {
        // The callback is handed to the info window, which decides when to invoke it.
        _windowsController.OpenWindow(WindowType.Info, new InfoWindowParams(InfoWindowType.Mixer, callback));
    }

    public void ShowMenuButtons(bool value)
    {
        _view.ExitButton.SetActive(value);
        _view.SettingsButton.SetActive(value);
    }

    #region Initialization

    public void Initialize()
    {
        EventSubscriptions.Add<ShowWinWindow>();
        EventSubscriptions.Add<UpdateCoins>();
        EventSubscriptions.Add<SwitchLevelMode>();
        EventSubscriptions.Add<SettingsButtonClickEventHandler>();
        EventSubscriptions.Add<ExitButtonClickEventHandler>();
        EventSubscriptions.Add<GenerateRandomSuperTiles>();
        EventSubscriptions.Add<HandleFieldInitialized>();

        // Read once here. It decides the paywall report below.
        _params = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

        _adsController.ReportSessionStarted();
        _popupWindowsController.IncreaseGamesCount();

        if (_params.LevelType == LevelType.PayWall)
        {
            _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).ReportUserStartedPaywallLevel();
        }

        _achievementsHandler.UserLaunchedLevel();

        // The sequence runs on the view's coroutine host, so Initialize returns before the intro
        // finishes.
        _view.StartCoroutine(StartAnimationsCoroutine());
    }

    public void Dispose()
    {
        // Must remove exactly the handlers added in Initialize.
        EventSubscriptions.Remove<ShowWinWindow>();
        EventSubscriptions.Remove<UpdateCoins>();
        EventSubscriptions.Remove<SwitchLevelMode>();
        EventSubscriptions.Remove<SettingsButtonClickEventHandler>();
        EventSubscriptions.Remove<ExitButtonClickEventHandler>();
        EventSubscriptions.Remove<GenerateRandomSuperTiles>();
        EventSubscriptions.Remove<HandleFieldInitialized>();
    }

    private IEnumerator StartAnimationsCoroutine()
    {
        yield return _view.StartCoroutine(InitializingSceneDelayCoroutine());

        yield return new WaitForSeconds(0.2f);

        _windowsController.OpenWindow(WindowType.LevelTask, new LevelTaskWindowParams(OnLevelTaskWindowClosed));

        // Checks once per frame until the window's callback flips the flag.
        while (!_isLevelTaskWindowClosed)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.1f);

        yield return _view.StartCoroutine(_fieldAnimationsController.AnimationCoroutine());
        // Enabled only after the field's intro animation has finished.
        _itemsPool.AppearNewItems = true;

        if (_dailyBonusController.IsAdditionalMovesAvailable())
        {
            // The bonus moves are reset before their animation plays.
            _dailyBonusController.ResetAdditionalMoves();
            yield return _additionalMovesAnimationsController.AnimationCoroutine();
        }

        IsFieldInitialized = true;
        // Published after the flag is set, so handlers reading IsFieldInitialized already see
        // true.
        EventPublisher.Publish(new FieldInitialized());
    }

    private void OnLevelTaskWindowClosed()
    {
        _isLevelTaskWindowClosed = true;
    }

    private IEnumerator InitializingSceneDelayCoroutine()
    {
        yield return new WaitForSeconds(1f);
        EventPublisher.Publish(new SceneInitializedEvent());
    }

    #endregion
}
