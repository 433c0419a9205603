/*
 * Shows a metaworld level's start window with its title, its task list and a booster that is
 * already attached, can be attached for free, or can be bought through the payment controller.
 * Initialize subscribes to the free booster signal and to purchase results, loads the level's
 * tasks and draws the window, and OnClose removes both subscriptions. Buying hides the content
 * behind a spinner until a free booster arrives or the purchase fails. UpdateWindow redraws the
 * window after every booster change.
 */
using System.Linq;
using Balance;
using Core.EventBusSignals;
using Game_Legacy;
using Game_Legacy.Tasks;
using GameStart.Events;
using Legacy;
using Match3.Models.Seasons.Levels;
using Metaworld;
using Metaworld.Models;
using Metaworld.Signals;
using Models;
using Models.Management;
using Models.Roots.Players.Payments;
using Models.Segments.Metaworld;
using Payment;
using Scenes;
using Scenes_Legacy;
using Spine.Unity;
using UnityEngine;
using Windows_Legacy.LevelStart;
using Zenject;

namespace Windows_Legacy.LevelStartMetaworldV2
{
    public class LevelStartMetaworldV2Window : BaseWindow
    {
        public TextMeshController WindowTitle;
        public TaskPanel TaskPanel;
        public GameObject AttachedBoosterGroup;
        public GameObject NotAttachedBoosterGroup;
        public GameObject Spinner;
        public GameObject Content;
        public TextMeshController BoosterPrice;
        public GameObject BoosterTutorial;
        
        [Inject] private readonly ILevelLoader _levelLoader;
        [Inject] private readonly IMetaworldController _metaworldController;
        [Inject] private FreeBoosterAddedSignal _freeBossterAddedSignal;
        [Inject] private readonly IPaymentController _paymentController;
        [Inject] private readonly Analytics_Legacy.Main.IMainAnalyticsController _mainAnalyticsController;
        
        private Match3.Models.Seasons.Levels.Tasks.TasksModel _tasks;
        private LevelStartWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // Both subscriptions are removed in OnClose, so the two pairs must stay matched if
            // either one is changed.
            _freeBossterAddedSignal += OnFreeBoosterAdded;
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;
            
            base.Initialize(@params);

            // The cast gives null for any other params type, and the next line would then throw,
            // so callers must pass LevelStartWindowParams.
            _params = @params as LevelStartWindowParams;
            _tasks = _levelLoader.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);
                      
            UpdateWindow();
            
            // The booster tutorial hint shows only on level index 0, and only until BuyButtonClick
            // marks the tutorial completed.
            if (_metaworldController.MetaworldV2BoosterTutorialCompleted == false && _params.Level == 0)
            {
                BoosterTutorial.SetActive(true);
            }

            GetAnimator().Play(_metaworldController.IsBoosterAttachedToLevel(_params.Level) == false ? "NotAttachedBooster" : "AttachedBooster");
        }

        public override void OnClose()
        {
            _freeBossterAddedSignal -= OnFreeBoosterAdded;
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
            
            base.OnClose();
        }

        private void OnFreeBoosterAdded()
        {
            // A newly added free booster is attached to this level at once; the spinner is then
            // swapped for the content and the window is redrawn.
            _metaworldController.AttachFreeBoosterToLevel(_params.Level);
            
            EnableContent(true);
            UpdateWindow();
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            // Only a failed purchase restores the content here; after a success the spinner stays
            // until OnFreeBoosterAdded turns the content back on.
            if (isSuccess == false)
            {
                EnableContent(true);
                UpdateWindow();
            }
        }

        private void StartButtonClick()
        {
            EventPublisher.Publish(new GameStartRequired(new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap)));
        }

        private void UpdateWindow()
        {
            string windowTitleRaw = Languages.Localization.GetText(LocalizationStringId.LevelStartWindowTitle);
            // Levels count 20 per season from zero and display one-based: season 2, level 5 gives
            // 45, so the title shows 46.
            int levelNumber = (_params.Season * 20) + _params.Level;
            WindowTitle.SetText(string.Format(windowTitleRaw, levelNumber + 1));

            bool isBoosterAttachedToLevel = _metaworldController.IsBoosterAttachedToLevel(_params.Level);
            AttachedBoosterGroup.SetActive(isBoosterAttachedToLevel);
            NotAttachedBoosterGroup.SetActive(isBoosterAttachedToLevel == false);

            SetupTask();
           
            // With no free boosters the button shows the store price of the booster package;
            // otherwise it shows the localized free-use text.
            if (_metaworldController.GetFreeBoosters() == 0)
            {
                BoosterPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.MetaworldV2Booster));
            }
            else
            {
                BoosterPrice.SetText(LocalizationStringId.LevelStartMetaworldV2UseBoosterFree);
            }
        }

        private void BuyButtonClick()
        {
            if (_metaworldController.MetaworldV2BoosterTutorialCompleted == false && _params.Level == 0)
            {
                _metaworldController.MetaworldV2BoosterTutorialCompleted = true;
                BoosterTutorial.SetActive(false);
            }
            
            // A purchase starts only when no free booster is left; the content stays hidden behind
            // the spinner until a purchase or booster callback restores it.
            if (_metaworldController.GetFreeBoosters() == 0)
            {
                EnableContent(false);
                _mainAnalyticsController.SendClickBuyEvent(ShopItemType.MetaworldV2Booster, new TransactionContext_Legacy(TransactionContextType_Legacy.Default, TransactionReason.MetaworldV2Booster, 0));
                _paymentController.PurchaseItem(ShopItemType.MetaworldV2Booster);
            }
            else
            {
                // A free booster in stock is attached directly, without a purchase, and the redraw
                // then shows the attached group.
                _metaworldController.AttachFreeBoosterToLevel(_params.Level);
                UpdateWindow();
            }
        }

        private void EnableContent(bool value)
        {
            Spinner.SetActive(value == false);
            Content.SetActive(value);
        }

        private void SetupTask()
        {
            // Each level task model is wrapped in a new Task, so the panel is rebuilt on every
            // UpdateWindow call.
            var taskList = _tasks.LevelTasks.Select(t => new Task(t)).ToList();
            TaskPanel.Initialize(taskList);
        }
    }
}
