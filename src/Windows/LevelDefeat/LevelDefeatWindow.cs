/*
 * Shows the defeat screen after a lost level and sends the player to a replay, a skip or back to a
 * map. Initialize reads the game scene's params, plays the lose sound, flags a lost paywall, sets
 * the title and buttons, and returns the lives panel to real mode. For metaworld levels only, it
 * also subscribes to skip-ticket and purchase events, which OnClose removes under the same test. A
 * skip either spends a ticket at once or buys one first, with a spinner over the content while the
 * purchase runs. Closing loads the map or metaworld scene, or opens the paywall for a season-zero
 * paywall level.
 */
using System;
using CrossPromo;
using EventHandler;
using Game;
using Game.Score;
using Game.Task;
using Language;
using Leaderboards;
using Map;
using Payment;
using PopupWindows;
using Scenes;
using TopPanels.Lives.Events;
using UnityEngine;
using Analytics.Main;
using Analytics.NorneRio;
using Crystals;
using Lives;
using Metaworld;
using Metaworld.Signals;
using Metaworld.SkipLevelButton;
using Scenes.Map;
using Sound;
using UI;
using UI.MainScreen.LevelButton;
using Zenject;
using Object = UnityEngine.Object;

namespace Windows.LevelDefeat
{
    public class LevelDefeatWindow : BaseWindow
    {
        public TextMeshController WindowTitle;
        public TaskPanel TaskPanel;

        public GameObject DefaultButtons;
        public GameObject MetaworldButtons;

        public TextMeshController SkipButtonTitle;

        public GameObject Content;
        public GameObject Spinner;

        [Inject] private SceneParamsHolder _sceneParamsHolder;
        [Inject] private IScenesController _scenesController;
        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private ITaskController _taskController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private ILivesController _livesController;
        [Inject] private IPaymentController _paymentController;
        [Inject] private SkipLevelTicketsAdded _skipLevelTicketsAdded;
        [Inject] private IMetaworldController _metaworldController;
        [Inject] private IScoreController _scoreController;
        [Inject] private INorneRioAnalyticsController _norneRioAnalyticsController;

        private LevelDefeatWindowParams _params;
        private GameParams _gameParams;
        /// <summary>
        /// Set only after a skip ticket is spent; closing then asks the metaworld map to move to
        /// the next level without starting it.
        /// </summary>
        private bool _isSkipped;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as LevelDefeatWindowParams;
            _gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);

            SoundPlayer.Play(SoundType.LevelLose);
            
            // Flags a paywall loss that happens while the free paywall is still unused.
            if (_gameParams.LevelType == LevelType.PayWall && !UserDataHolder.IsFreePaywallUsed())
            {
                UserDataHolder.SetIsFirstPaywallLoosed(true);
            }
            
            UpdateWindow();
            EventPublisher.Publish(new SwitchLivesModeEvent(TopPanels.Lives.LivesMode.Real));
            
            // Only metaworld levels can show the skip button, so only they listen for new skip
            // tickets and purchase results; OnClose tests the same condition so that it
            // unsubscribes exactly what was subscribed here.
            if (_gameParams.LevelType.IsAnyMetaworld())
            {
                _skipLevelTicketsAdded.Event += UseSkipLevelTicket;
                _paymentController.OnPurchaseFinished += OnPurchaseFinished;
            }
        
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            if (_gameParams.LevelType.IsAnyMetaworld())
            {
                _skipLevelTicketsAdded.Event -= UseSkipLevelTicket;
                _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
            }
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            // On failure the content comes back. On success the spinner stays until
            // SkipLevelTicketsAdded triggers UseSkipLevelTicket, which restores the content and
            // leaves the window.
            if (!isSuccess)
            {
                ShowContent(true);
            }
        }
        
        private void UseSkipLevelTicket()
        {
            // Spends the ticket, then opens the level in user data with the task's Gold value as
            // its recorded score.
            _metaworldController.UseSkipLevelTicket();
            UserDataHolder.OpenMetaworldLevel(_gameParams.LevelType, _gameParams.Level, _scoreController.TaskData.Gold);
            _isSkipped = true;
            
            ShowContent(true);
            // Closing after a skip sends the metaworld map MoveToNextLevelButDontStart, because
            // _isSkipped is already true.
            CloseWindowButtonClick();
        }

        private void UpdateWindow()
        {
            // Map levels are numbered across seasons. With M as MAX_LEVEL_IN_SEASON, season 1 and
            // zero-based level 2 show as M + 3, while metaworld titles use Level + 1 instead.
            var currentLevel = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
            switch (_gameParams.LevelType)
            {
                case LevelType.Normal:
                    WindowTitle.SetText(string.Format(LanguageController.GetText(LangElement.LooseWindowTitle),
                        currentLevel.ToString()));
                    break;
                case LevelType.PayWall:
                    WindowTitle.SetText(LangElement.LooseWindowTitleForPaywall);
                    break;
                case LevelType.Metaworld:
                case LevelType.MetaworldV2:
                    WindowTitle.SetText(string.Format(LanguageController.GetText(LangElement.LooseWindowTitle),
                        (_gameParams.Level+1).ToString()));
                    break;
                // Other level types only log, and the title is left unchanged.
                default:
                    Log.Info("No implementation for " + _gameParams.LevelType);
                    break; 
            }

            TaskPanel.Initialize(_taskController.CurrentTargets);
            // The skip buttons appear only on the metaworld level that is currently the opened
            // one; replays of earlier levels get the default buttons.
            bool isCurrentMetaworldLevel = _gameParams.LevelType.IsAnyMetaworld() && _gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(_gameParams.LevelType).OpenedLevel;
            DefaultButtons.SetActive(!isCurrentMetaworldLevel);
            MetaworldButtons.SetActive(isCurrentMetaworldLevel);
            if (isCurrentMetaworldLevel)
            {
                // With no tickets the button shows the store price of a skip purchase; with any
                // ticket it shows the free label.
                if (_metaworldController.SkipLevelTickets == 0)
                {
                    string priceStr = _paymentController.GetFormattedPriceForPackage(ShopItemType.MetaworldSkipLevel);  
                    SkipButtonTitle.SetText(string.Format(LanguageController.GetText(LangElement.LooseWindowSkipButton), priceStr));
                }
                else
                {
                    SkipButtonTitle.SetText(LangElement.LooseWindowSkipButtonFree);
                }
            }
        }

        private void OpenLivesWindow()
        {
            _windowsController.OpenWindow(WindowType.Lives, 
                new Lives.LivesWindowParams(Lives.LivesWindowCallReason.RestartGame));
        }

        private void RestartButtonClick()
        {
            // Only map levels check lives here, and metaworld replays start without this check.
            if (_gameParams.LevelType == LevelType.Normal || _gameParams.LevelType == LevelType.PayWall)
            {
                if (_livesController.GetLivesCount() == 0)
                {
                    // With no lives it tries a cached cross-promo banner and passes it
                    // OpenLivesWindow; when that returns false, the lives window opens directly.
                    // In both cases no replay starts.
                    if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
                    {
                        OpenLivesWindow();
                    }
                    return;
                }
            }

            // An exit loss and any other loss start the replay with different call types, so
            // analytics can tell them apart.
            LevelStartCallType callType = (_params.CallReason != LevelLoseContext.Exit)
                ? LevelStartCallType.RestartAfterLose
                : LevelStartCallType.RestartAfterExit;
            EventPublisher.Publish(
                new GameStart.Events.GameStartRequired(new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType,
                    callType)));
        }

        private void SkipButtonClick()
        {
            // With no tickets a purchase is needed. It requires a connection, hides the content
            // behind the spinner and logs the buy click before starting the store flow.
            if (_metaworldController.SkipLevelTickets == 0)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    _windowsController.OpenWindow(WindowType.NoInternet);
                    return;
                }

                ShowContent(false);
                _mainAnalyticsController.SendClickBuyEvent(ShopItemType.MetaworldSkipLevel, new TransactionContext(TransactionReason.MetaworldSkipLevel, 0));
                _paymentController.PurchaseItem(ShopItemType.MetaworldSkipLevel);
            }
            else
            {
                // An owned ticket is spent immediately, with no spinner or purchase.
                UseSkipLevelTicket();
            }
        }
        
        /// <summary>
        /// Content and spinner are always set to opposite states.
        /// </summary>
        private void ShowContent(bool value)
        {
            Content.SetActive(value);
            Spinner.SetActive(!value); 
        }
        
        private void CloseWindowButtonClick()
        {
            // A season-zero paywall level closes this window and opens the paywall instead of
            // loading a scene.
            if (_gameParams.Season == 0 && _gameParams.LevelType == LevelType.PayWall)
            {
                _windowsController.CloseWindow(WindowType.LevelDefeat, true, false);
                _windowsController.OpenWindow(WindowType.Paywall, new Paywall.PaywallWindowParams(_gameParams.Season, Paywall.PaywallWindowCallReason.FromDefeat));
            }
            else
            {
                if (_gameParams.LevelType == LevelType.Normal || _gameParams.LevelType == LevelType.PayWall)
                {
                    // Map levels return to the map with the last played level, season and type.
                    _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Game, new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));          
                }
                else
                {
                    MetaworldMapParams sceneParams = null;
                    // If the lost level belongs to a metaworld other than the current one, the map
                    // opens plain, without last-level data or the skip move. The scene loaded is
                    // still the current metaworld's.
                    if (_gameParams.LevelType != _metaworldController.GetLevelTypeForCurrentMetaworld())
                    {
                        sceneParams = new MetaworldMapParams(MetaworldEntryMode.None);
                    }
                    else
                    {
                        sceneParams =
                            new MetaworldMapParams(_isSkipped ? MetaworldEntryMode.MoveToNextLevelButDontStart : MetaworldEntryMode.None,
                                new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));
                    }
                        
                    _scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), sceneParams);   
                }
            }
        }
    }
}
