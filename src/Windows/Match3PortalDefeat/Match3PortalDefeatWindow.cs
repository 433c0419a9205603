/*
 * Defeat window for a portal level. Setup hooks up the replay and skip buttons and the ticket
 * signal, shows the level number, lists the remaining task counts and labels the skip button. The
 * label shows a store price when no skip tickets are held and reads as free otherwise; Teardown
 * removes the same handlers. Replay restarts the level when a life is left, and opens the lives
 * window otherwise. Both the ticket signal and a skip with a ticket held run
 * OnUserGotPortalTicket, which spends a ticket, ends the level as a win and returns to the portal
 * scene.
 */
using JetBrains.Annotations;
using Localizations;
using Match3;
using Match3.Models.Seasons.Levels;
using Match3.Tasks;
using Match3.Worlds.LevelInfo.Portal;
using Match3Starting;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Progress.Portals;
using Models.Roots.Players.Resources.Lives;
using Models.Roots.Players.Resources.PortalSkipTickets;
using Models.Roots.Players.Resources.PortalSkipTickets.Signals;
using Purchasing;
using Purchasing.Products;
using Scenes;
using Scenes.Match3.Tasks;
using Scenes.Modules.TasksPanels;
using Sounds;
using TMPro;
using Utils;
using Windows.Lives;
using UnityEngine;
using Zenject;

namespace Windows.Match3PortalDefeat
{
    [UsedImplicitly]
    public class Match3PortalDefeatWindow : ParameterizedWindow<Match3PortalDefeatWindowParams>
    {
        [Inject] private readonly LivesModel _livesModel;
        [Inject] private readonly Match3Starter _match3Starter;
        [Inject] private readonly IPurchaser _purchaser;
        [Inject] private readonly PortalProgressModel _portalProgressModel;
        [Inject] private readonly PortalSkipTicketsModel _portalSkipTicketsModel;
        [Inject] private UserGotPortalTicket _userGotPortalTicket;
        [SerializeField] private tk2dUIItem _replayButtonUiItem;
        [SerializeField] private tk2dUIItem _skipButtonUiItem;
        [SerializeField] private TasksPanel _tasksPanel;
        [SerializeField] private LocalizedText _titleLocalizedText;
        [SerializeField] private TextMeshPro _skipButtonTitleTextMesh;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _replayButtonUiItem.OnClick += OnReplayButtonClick;
            _skipButtonUiItem.OnClick += OnSkipButtonClick;
            _userGotPortalTicket += OnUserGotPortalTicket;
            // Adds 1 to the level number before display, so level 0 shows as 1.
            _titleLocalizedText.SetParams(_params.LevelInfo.LevelNumber + 1);
            _tasksPanel.Setup(_params.Tasks, TaskPanelType.RemainingCount);

            // With zero tickets the label is the skip text formatted with the localized product
            // price; with any ticket held it is the free-skip text.
            if (_portalSkipTicketsModel.TicketsCount == 0)
            {
                var skipPriceString = _purchaser.GetLocalizedPriceString(ProductId.SkipPortalLevel);
                _skipButtonTitleTextMesh.text = string.Format(Localization.GetString(LocalizationStringId.LooseWindowSkipButton), skipPriceString);   
            }
            else
            {
                _skipButtonTitleTextMesh.text = Localization.GetString(LocalizationStringId.LooseWindowSkipButtonFree);
            }
            
            SoundsPlayer.Play(SoundId.LevelDefeat);
        }

        public override void Teardown()
        {
            base.Teardown();
            _replayButtonUiItem.OnClick -= OnReplayButtonClick;
            _skipButtonUiItem.OnClick -= OnSkipButtonClick;
            _userGotPortalTicket -= OnUserGotPortalTicket;
        }

        protected override void OnCloseButtonClick()
        {
            // Closing this window returns to the portal scene once the close finishes.
            void ContinueMethod()
            {
                ScenesManager.LoadScene(SceneId.Portal);
            }
            
            CloseThisWindow().Then(ContinueMethod);
        }

        private void OnReplayButtonClick()
        {
            if (_livesModel.LivesCount > 0)
            {
                void ContinueMethod()
                {
                    // An Exit defeat reason restarts with the Exit origin; any other reason uses
                    // Defeat.
                    var match3Origin = _params.LevelDefeatReason == LevelDefeatReason.Exit
                        ? Match3Origin.Exit
                        : Match3Origin.Defeat;
                    _match3Starter.StartMatch3(match3Origin, _params.LevelInfo, _params.LevelModel);
                }

                // The level restarts only after this window has finished closing.
                CloseThisWindow().Then(ContinueMethod);
            }
            else
            {
                // With no lives, the lives window opens over this one and nothing restarts.
                var paramsForLivesWindow = new LivesWindowParams(LivesWindowOrigin.ReplayGame);
                WindowsManager.OpenWindow(WindowId.Lives, paramsForLivesWindow);
            }
        }

        private void OnSkipButtonClick()
        {
            if (_portalSkipTicketsModel.TicketsCount == 0)
            {
                // Only starts the purchase; the level ends only when OnUserGotPortalTicket runs.
                _purchaser.BuyProduct(ProductId.SkipPortalLevel, new TransactionContext(ProductId.SkipPortalLevel));
            }
            else
            {
                // A held ticket is spent by calling the signal handler directly.
                OnUserGotPortalTicket();
            }
        }

        private void OnUserGotPortalTicket()
        {
            // Takes one ticket and marks the model as changed; for example, 1 held becomes 0.
            _portalSkipTicketsModel.TicketsCount -= 1;
            _portalSkipTicketsModel.SetDirty();
            // A win result scored at the level's first-star score, so the portal progress ends the
            // level as passed.
            var successfulLevelResult = new Match3LevelResult
            {
                IsWin = true,
                LevelInfo = _params.LevelInfo,
                Score = _params.LevelModel.Stars.FirstStarScore
            };
            _portalProgressModel.EndLevel(successfulLevelResult);
            // Reuses the close path, so the window closes and the portal scene loads after the
            // level is ended.
            OnCloseButtonClick();
        }
    }
}
