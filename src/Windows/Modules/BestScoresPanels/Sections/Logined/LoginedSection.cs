/*
 * Shows the level's best scores for the logged-in player and their app friends, plus an invite
 * button. Setup shows a spinner and, when online with an authorized server, requests scores.
 * Results arrive through the BestScoresHasBeenReceived signal, where they are filtered to app
 * friends and joined by the player's own score from local progress. They are then sorted
 * descending and fed to the horizontal scroll as ranked slot data. The invite button opens the
 * invite window or posts to the wall, depending on the social network.
 */
using System.Linq;
using System.Collections.Generic;
using SelmeTo;
using SelmeTo.BestScores;
using SelmeTo.BestScores.Data;
using SelmeTo.BestScores.Signals;
using Internets;
using Localizations;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Social;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Modules.WallPoster;
using Utils.Extensions;
using Utils.UI.Scrolls.Infinite;
using Windows.InviteFriends;
using Zenject;
using UnityEngine;

namespace Windows.Modules.BestScoresPanels.Sections.Logined
{
    public class LoginedSection : Section
    {
        [Inject]
        private readonly SocialModel _socialModel;

        [Inject]
        private readonly ISocialWallPoster _socialWallPoster;

        [Inject]
        private readonly ISelmeToServer _selmeToServer;

        [Inject]
        private readonly BestScoresRequester _bestScoresRequester;

        [Inject]
        private readonly MainProgressModel _mainProgressModel;

        [Inject]
        private BestScoresHasBeenReceived _bestScoresHasBeenReceived;

        [SerializeField] private tk2dUIItem _inviteButtonUiItem;
        [SerializeField] private HorizontalInfiniteScroll _scroll;
        [SerializeField] private GameObject _noInternetGameObject;
        [SerializeField] private GameObject _spinnerGameObject;

        public override SectionId SectionId
        {
            get { return SectionId.Logined; }
        }

        public override void Setup(ClassicLevelInfo levelInfo)
        {
            base.Setup(levelInfo);

            // Starts in the loading state: the spinner shows, and the offline notice and list stay
            // hidden until a result or the offline branch changes them.
            _spinnerGameObject.SetActive(true);
            _noInternetGameObject.SetActive(false);
            _scroll.gameObject.SetActive(false);

            if (Internet.IsConnected())
            {
                if (_selmeToServer.IsAuthorized())
                {
                    // The answer is handled later in OnBestScoresHasBeenReceived, not here.
                    _bestScoresRequester.RequestBestScores(levelInfo.SeasonNumber, levelInfo.LevelNumber);
                }
            }
            else
            {
                _spinnerGameObject.SetActive(false);
                _noInternetGameObject.SetActive(true);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            _inviteButtonUiItem.OnClick += OnInviteButtonClick;
            _bestScoresHasBeenReceived += OnBestScoresHasBeenReceived;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _inviteButtonUiItem.OnClick -= OnInviteButtonClick;
            _bestScoresHasBeenReceived -= OnBestScoresHasBeenReceived;
        }

        private void OnBestScoresHasBeenReceived(BestScoresData bestScoresData)
        {
            _spinnerGameObject.SetActive(false);
            _scroll.gameObject.SetActive(true);
            _noInternetGameObject.SetActive(false);

            // Null data counts as an empty list, so the player's own row still appears.
            List<BestScoreData> friendsBestScores = bestScoresData == null
                ? new List<BestScoreData>()
                : bestScoresData.BestScores
                    .Where(s => _socialModel.AppFriends.Any(f => f.Uid == s.Uid))
                    .ToList();

            // The player's score comes from local progress for this season and level, not from the
            // server list.
            int myScore = _mainProgressModel
                .GetLevel(new ClassicLevelInfo(_levelInfo.SeasonNumber,
                    _levelInfo.LevelNumber)).Score;

            friendsBestScores.Add(new BestScoreData(myScore, _socialModel.Profile.Uid));
            // Friends scoring 120 and 300 plus the player's 200 sort to 300, 200, 120 and get
            // places 0, 1, 2. The sort is stable, so on equal scores friends stay ahead of the
            // player.
            friendsBestScores = friendsBestScores.OrderByDescending(d => d.Score).ToList();

            List<BestScoreSlotData> dataList = new List<BestScoreSlotData>();

            for (var index = 0; index < friendsBestScores.Count; index++)
            {
                dataList.Add(new BestScoreSlotData(index, friendsBestScores[index]));
            }

            // The scroll takes a list of object, and BestScoreSlot.Setup casts its argument back
            // to BestScoreSlotData.
            _scroll.Setup(dataList.Cast<object>().ToList());
        }

        private void OnInviteButtonClick()
        {
            // When offline, a click opens the NoInternet window and does nothing else.
            if (!Internet.IsConnected())
            {
                WindowsManager.OpenWindow(WindowId.NoInternet);
                return;
            }

            // Fb and Vk open the invite-friends window with an empty callback. Ok posts a wall
            // message localized for LanguageId.Ru, with a picture and a per-network link set. Any
            // other id does nothing.
            switch (_socialModel.SocialNetworkId)
            {
                case SocialNetworkId.Fb:
                case SocialNetworkId.Vk:
                    WindowsManager.OpenWindow(WindowId.InviteFriends,
                        new InviteFriendsWindowParams(CallReason.Match3StartOrWin, () => { }));
                    break;
                case SocialNetworkId.Ok:
                    string messageOk = Localization.GetString(LanguageId.Ru,
                        LocalizationStringId.InviteWallPostForOK);

                    const string fbGameLinkForOk = "https://game.example/fb";
                    const string okGameLink = "http://game.example/ok";
                    const string vkGameLink = "https://game.example/vk";

                    string wallPostPicture = PostWallPictures.GetWallPostPictureForOk();

                    var data = new PostWallData(messageOk,
                        string.Empty,
                        fbGameLinkForOk,
                        wallPostPicture);

                    // The link set maps each network id to its game link, alongside the primary
                    // link passed to the constructor.
                    data.LinkSet.Add(SocialNetworkId.Fb, fbGameLinkForOk);
                    data.LinkSet.Add(SocialNetworkId.Ok, okGameLink);
                    data.LinkSet.Add(SocialNetworkId.Vk, vkGameLink);

                    // The wall-post response is ignored.
                    _socialWallPoster.PostWall(data, response => { });

                    break;
            }
        }
    }
}
