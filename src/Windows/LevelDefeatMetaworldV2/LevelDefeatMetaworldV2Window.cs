/*
 * Shows the defeat screen for metaworld levels, with a score bar against the Bronze target and
 * replay or skip actions. Unlike the general defeat window, it always subscribes to skip-ticket
 * and purchase events (removed in OnClose), replays without a lives check and always closes to the
 * current metaworld scene. A skip spends a ticket or buys one first and then treats the level as a
 * first win: it opens the level, reports the win to leaderboards, grants one crystal, queues a
 * reward and then closes.
 */
using System;
using CrossPromo;
using EventHandler;
using Game;
using Game.Score;
using Game.Task;
using Language;
using Leaderboards;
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
using Rewards;
using Scenes.Map;
using Sound;
using UI;
using UI.MainScreen.LevelButton;
using Windows.LevelDefeat;
using Zenject;
using Object = UnityEngine.Object;

namespace Windows.LevelDefeatMetaworldV2
{
    public class LevelDefeatMetaworldV2Window : BaseWindow
    {
        public TextMeshController WindowTitle;
        public TextMeshController SkipButtonTitle;

        public GameObject Content;
        public GameObject Spinner;

        public ProgressBar ProgressBar;

        public GameObject ReplayButtonGroup;
        public GameObject ReplayAndSkipButtonsGroup;
        

        [Inject] private SceneParamsHolder _sceneParamsHolder;
        [Inject] private IScenesController _scenesController;
        [Inject] private ITaskController _taskController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private IPaymentController _paymentController;
        [Inject] private SkipLevelTicketsAdded _skipLevelTicketsAdded;
        [Inject] private IMetaworldController _metaworldController;
        [Inject] private IScoreController _scoreController;
        [Inject] private ILeaderboardsHandler _leaderboardsHandler;
        [Inject] private ICrystalsController _crystalsController;
        [Inject] private IRewardsController _rewardsController;

        private LevelDefeatWindowParams _params;
        private GameParams _gameParams;
        /// <summary>
        /// True once a ticket is spent, so that closing moves the metaworld map to the next level
        /// without starting it.
        /// </summary>
        private bool _isSkipped;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as LevelDefeatWindowParams;
            _gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);

            SoundPlayer.Play(SoundType.LevelLose);
            
            UpdateWindow();
            EventPublisher.Publish(new SwitchLivesModeEvent(TopPanels.Lives.LivesMode.Real));
         
            _skipLevelTicketsAdded.Event += UseSkipLevelTicket;
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            
            _skipLevelTicketsAdded.Event -= UseSkipLevelTicket;
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            // On failure the content comes back. On success the spinner stays until
            // SkipLevelTicketsAdded triggers UseSkipLevelTicket.
            if (!isSuccess)
            {
                ShowContent(true);
            }
        }
        
        private void UseSkipLevelTicket()
        {
            _metaworldController.UseSkipLevelTicket();
            // The Bronze target is stored as the level score, the same value used for the
            // leaderboard points below.
            UserDataHolder.OpenMetaworldLevel(_gameParams.LevelType, _gameParams.Level, _scoreController.TaskData.Bronze);
            EndBattleResult data = new EndBattleResult();
            // The skip is reported to leaderboards as a first win at the Bronze score, recorded as
            // MetaworldV2 whatever _gameParams.LevelType holds.
            data.IsFirstWin = true;
            data.levelWinData = new LevelEndData();
            data.levelWinData.Level = _gameParams.Level;
            data.levelWinData.LevelType = LevelType.MetaworldV2;
            data.levelWinData.Points = _scoreController.TaskData.Bronze;
            _leaderboardsHandler.UserWonLevel(data);
            // One crystal is added to the balance, queued as a Crystals reward and logged to
            // analytics as a level-win crystal for this level.
            _crystalsController.IncreaseCrystalsCount(1);
            _rewardsController.AddRewardToQueue(RewardType.Crystals, 1);
            _mainAnalyticsController.SendGetCrystalsEvent(CrystalsSource.WinLevel, 1,
                _gameParams.Level);
            _isSkipped = true;
            
            ShowContent(true);
            // Closing after the flag is set sends the map the MoveToNextLevelButDontStart mode.
            CloseWindowButtonClick();
        }

        private void UpdateWindow()
        {
            var currentLevel = _gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + _gameParams.Level + 1;
            // Metaworld levels are numbered inside the world, so zero-based Level 4 shows as 5.
            WindowTitle.SetText(string.Format(LanguageController.GetText(LangElement.LooseWindowTitle),
                (_gameParams.Level+1).ToString()));

            // Skip buttons show only on the level that is currently opened in the metaworld;
            // earlier levels get only the replay button.
            bool isCurrentMetaworldLevel = _gameParams.LevelType.IsAnyMetaworld() && _gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(_gameParams.LevelType).OpenedLevel;
            ReplayAndSkipButtonsGroup.SetActive(isCurrentMetaworldLevel);
            ReplayButtonGroup.SetActive(!isCurrentMetaworldLevel);
            if (isCurrentMetaworldLevel)
            {
                // Zero tickets shows the skip purchase price, and any ticket count shows the free
                // label.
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

            // The bar measures the current score against the Bronze target; ProgressBar does the
            // mask math.
            ProgressBar.Initialize(_scoreController.Score, _scoreController.TaskData.Bronze);
        }


        private void RestartButtonClick()
        {
            // There is no lives check here, and only the lose context picks the call type.
            LevelStartCallType callType = (_params.CallReason != LevelLoseContext.Exit)
                ? LevelStartCallType.RestartAfterLose
                : LevelStartCallType.RestartAfterExit;
            EventPublisher.Publish(
                new GameStart.Events.GameStartRequired(new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType,
                    callType)));
        }

        private void SkipButtonClick()
        {
            // Buying needs a connection. The spinner covers the content and the buy click is
            // logged before the purchase starts.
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
                // An owned ticket is spent at once, with no purchase.
                UseSkipLevelTicket();
            }
        }
        
        private void ShowContent(bool value)
        {
            Content.SetActive(value);
            Spinner.SetActive(!value); 
        }
        
        private void CloseWindowButtonClick()
        {
            MetaworldMapParams sceneParams = null;
            // A level from another metaworld returns to the current metaworld scene without
            // last-level data or the skip move.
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
