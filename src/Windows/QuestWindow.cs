/*
 * Viral quest window. It refreshes every quest row from one QuestProgressData snapshot. The reward
 * button is active only while all quests are complete and the reward is not yet taken. While open,
 * the window listens for server sync and wall-post results and refreshes on both. The social and
 * invite buttons check connectivity and ask for authorization when needed. On OK, inviting becomes
 * a wall post, and on other networks it opens the invite-friends window. Claiming the reward marks
 * it taken and opens a 400-coin reward window.
 */
using UnityEngine;
using Zenject;
using Scenes;
using Social;
using Language;

namespace Windows {
    public class QuestWindow : BaseWindow
    {
        public TextMeshController Reward;
        public GameObject InactiveButton;
        public GameObject ActiveButton;

        [Inject] private ISocialController _socialController;
        [Inject] private IAnalyticsController _analyticsController;
        [Inject] private IScenesController _scenesController;

        public System.Collections.Generic.List<BaseQuestTask> Tasks;

        public QuestWindow()
        {
            // Gives Tasks a non-null list, so UpdateWindow can iterate it.
            Tasks = new System.Collections.Generic.List<BaseQuestTask>();
        }

        public override void Initialize(BaseWindowParams @params) {
            // Subscribed before the first refresh, and both handlers are removed in OnClose.
            _socialController.OnServerSyncFinished += OnServerSyncFinished;
            _socialController.OnPostFinished += OnPostFinished;
            base.Initialize(@params);
            UpdateWindow();
            _analyticsController.SendAppTaskScreenViewEvent();
        }

        public override void OnClose() {
            _socialController.OnServerSyncFinished -= OnServerSyncFinished;
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }

        private void OnServerSyncFinished(bool result) {
            UpdateWindow();
        }

        private void UpdateWindow() {
            // The same 400 coins are granted in GetRewardButtonClick.
            Reward.SetText(400.ToString());
            QuestProgressData questProgress = ViralController.GetQuestProgress();
            foreach (BaseQuestTask task in Tasks) {
                task.Initialize(questProgress);
            }
            // For example, all quests complete with the reward not yet taken turns on the active
            // button. Once the reward is taken, the inactive button shows again.
            bool isCompleted = questProgress.IsCompleted && !questProgress.IsRewardTook;
            ActiveButton.SetActive(isCompleted);
            InactiveButton.SetActive(!isCompleted);
        }

        private void GetRewardButtonClick() {
            // _isUserCanCloseWindow is false while a wall post started by StartShare is pending,
            // so the click is ignored until OnPostFinished.
            if (!_isUserCanCloseWindow) {
                return;
            }
            // Progress is read again at click time instead of trusting the button state. Without a
            // claimable reward the click just closes the window.
            QuestProgressData questProgress = ViralController.GetQuestProgress();
            if (questProgress.IsCompleted && !questProgress.IsRewardTook) {
                _analyticsController.SendAppTaskGiftEvent();
                // The reward is marked taken and reported before the windows change, so reopening
                // the quest window shows the button inactive.
                UserDataHolder.OnQuestRewardCompleted();
                ViralController.ReportQuestRewardToken();
                _windowsController.CloseWindow(WindowType.Quest, changeTimeScale: true);
                _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(
                    RewardType.Coins, 400));
            }
            else {
                _windowsController.CloseWindow(WindowType.Quest, changeTimeScale: true);
            }
        }

        private void PlayButtonClick() {
            // Starts the user's currently opened season and level as a normal level launched from
            // the map.
            OpenedLevelData openedLevel = UserDataHolder.GetOpenedLevel();
            _scenesController.LoadScene(SceneId.Game, new GameParams(
                openedLevel.OpenedSeason, openedLevel.OpenedLevel, LevelType.Normal, LevelStartCallType.FromMap));
        }

        private void SocialButtonOnClick() {
            if (!_isUserCanCloseWindow) {
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            _windowsController.OpenWindow(WindowType.Authorization, new AuthWindowParams(OnAuthWindowClosed, 
                AuthWindowCallReason.AppTask, UserDataHolder.GetLastSocialType()));
        }

        /// <summary>
        /// Only a successful login changes quest progress, so only then does the window refresh.
        /// </summary>
        private void OnAuthWindowClosed(bool isLogged) {
            if (isLogged) {
                UpdateWindow();
            }
        }

        private void InviteFriendsButtonClick() {
            if (!_isUserCanCloseWindow) {
                return;
            }
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            // Without a social login the authorization window opens first, and
            // OnAuthWindowClosedAndInvite continues to the invite window after login.
            if (_socialController.GetCurrentType() == SocialNetworkType.None) {
                _windowsController.OpenWindow(WindowType.Authorization, new AuthWindowParams(OnAuthWindowClosedAndInvite,
                    AuthWindowCallReason.AppTask, UserDataHolder.GetLastSocialType()));
                return;
            }
            // On OK the friends quest counts as done by a wall post, so a post is made instead of
            // opening the invite window.
            if (_socialController.GetCurrentType() == SocialNetworkType.OK) {
                StartShare();
            }
            else {
                _windowsController.OpenWindow(WindowType.InviteFriends,
                    new InviteFriendsWindowParams(null, InviteFriendsCallReason.FromViralQuest));
            }
        }

        private void StartShare() {
            // Blocks the buttons that check this flag until OnPostFinished reports the post
            // result.
            _isUserCanCloseWindow = false;
            string text = LanguageController.GetText(LangElement.InviteWallPostForOK, LangType.RU);
            string texture = PostWallPictures.GetWallPostPictureForOK();
            // The post carries a link for each of Facebook, OK and VK in addition to its main
            // link.
            var data = new PostWallData(text, string.Empty, "https://apps.facebook.com/example_game", texture);
            data.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/example_game");
            data.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/example_game");
            data.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/example_game");
            _socialController.PostWallNoCallback(data);
        }

        /// <summary>
        /// Unblocks the buttons. Only a successful post is reported as complete, but the window
        /// refreshes after either result.
        /// </summary>
        private void OnPostFinished(bool result, PostWallData data) {
            _isUserCanCloseWindow = true;
            if (result) {
                ViralController.ReportOkPostWallComplete();
            }
            UpdateWindow();
        }

        private void OnAuthWindowClosedAndInvite(bool isLogined) {
            if (!isLogined) {
                return;
            }
            UpdateWindow();
            _windowsController.OpenWindow(WindowType.InviteFriends,
                new InviteFriendsWindowParams(null, InviteFriendsCallReason.FromViralQuest));
        }
    }
}
