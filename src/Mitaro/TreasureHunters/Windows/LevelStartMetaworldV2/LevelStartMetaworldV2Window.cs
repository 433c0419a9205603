/*
 * Level-start window for metaworld levels, where a booster can be attached to the level before
 * play. Initialize subscribes to the free-booster signal and to purchase results, and OnClose
 * removes both, so the two must stay paired. When the player has no free boosters, Buy hides the
 * content behind a spinner and starts a purchase. A failed purchase restores the content, and a
 * free-booster signal attaches a booster to this level and restores it. With free boosters
 * available, Buy attaches one at once. UpdateWindow redraws the title, booster groups, task and
 * price text.
 */
namespace Mitaro.TreasureHunters.Windows.LevelStartMetaworldV2
{
    using UnityEngine;
    using DG.Tweening;
    using Game;
    using Social;
    using Zenject;
    using Metaworld;
    using LevelStart;
    using GameStart.Events;
    using Scenes;
    using Metaworld.Signals;
    using UnityEngine.Advertisements;
    using Analytics.Main;
    using Payment;
    using Payment.ProviderObjects;

    public class LevelStartMetaworldV2Window : BaseWindow
    {
        [Inject]
        private ILevelLoadingController _levelLoadingController;

        [Inject]
        private IScenesController _scenesController;

        [Inject]
        private IMetaworldController _metaworldController;

        [Inject]
        private FreeBoosterAddedSignal _freeBossterAddedSignal;

        [Inject]
        private IPaymentController _paymentController;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;

        public TextMeshController WindowTitle;
        public TaskPanel TaskPanel;
        public GameObject AttachedBoosterGroup;
        public GameObject NotAttachedBoosterGroup;
        public GameObject Spinner;
        public GameObject Content;
        public TextMeshController BoosterPrice;
        public GameObject BoosterTutorial;

        private TaskData _levelTask;

        private LevelStartWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // Both handlers stay attached until OnClose removes them.
            _freeBossterAddedSignal.Event += OnFreeBoosterAdded;
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;

            base.Initialize(@params);

            _params = @params as LevelStartWindowParams;

            _levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);

            UpdateWindow();

            // The tutorial is shown only on level 0 and only until BuyButtonClick marks it
            // completed.
            if (!_metaworldController.MetaworldV2BoosterTutorialCompleted && _params.Level == 0)
            {
                BoosterTutorial.SetActive(true);
            }

            var animator = GetAnimator();

            // The opening animation depends on whether this level already has a booster attached.
            animator.Play(_metaworldController.IsBoosterAttachedToLevel(_params.Level) ? "AttachedBooster" : "NotAttachedBooster");
        }

        public override void OnClose()
        {
            _freeBossterAddedSignal.Event -= OnFreeBoosterAdded;
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;

            base.OnClose();
        }

        private void OnFreeBoosterAdded()
        {
            _metaworldController.AttachFreeBoosterToLevel(_params.Level);

            EnableContent(true);

            UpdateWindow();
        }

        /// <summary>
        /// Only a failure is handled here; after a success the spinner stays until
        /// OnFreeBoosterAdded restores the content.
        /// </summary>
        private void OnPurchaseFinished(bool isSuccess)
        {
                if (!isSuccess)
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
            var title = Language.LanguageController.GetText(LangElement.LevelStartWindowTitle);
            // Same numbering as LevelStartWindow: Season 1, Level 3 gives 23, shown as 24.
            var levelGlobal = _params.Season * 20 + _params.Level;
            WindowTitle.SetText(string.Format(title, levelGlobal + 1));

            var score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level, _params.LevelType);

            var isBoosterAttachedToLevel = _metaworldController.IsBoosterAttachedToLevel(_params.Level);
            AttachedBoosterGroup.SetActive(isBoosterAttachedToLevel);
            NotAttachedBoosterGroup.SetActive(!isBoosterAttachedToLevel);

            SetupTask();

            // With zero free boosters the store price is shown; otherwise the text for using a
            // free booster.
            if (_metaworldController.GetFreeBoosters() == 0)
            {
                BoosterPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.MetaworldV2Booster));
            }
            else
            {
                BoosterPrice.SetText(LangElement.LevelStartMetaworldV2UseBoosterFree);
            }
        }

        /// <summary>
        /// The first press on level 0 completes the tutorial whichever branch follows.
        /// </summary>
        private void BuyButtonClick()
        {
            if (!_metaworldController.MetaworldV2BoosterTutorialCompleted && _params.Level == 0)
            {
                _metaworldController.MetaworldV2BoosterTutorialCompleted = true;
                BoosterTutorial.SetActive(false);
            }

            // With no free boosters, a purchase starts and the result arrives through
            // OnPurchaseFinished or the free-booster signal; otherwise a free booster is attached
            // immediately.
            if (_metaworldController.GetFreeBoosters() == 0)
            {
                EnableContent(false);

                _mainAnalyticsController.SendClickBuyEvent(ShopItemType.MetaworldV2Booster, new TransactionContext(TransactionReason.MetaworldV2Booster, 0));
                _paymentController.PurchaseItem(ShopItemType.MetaworldV2Booster);
            }
            else
            {
                _metaworldController.AttachFreeBoosterToLevel(_params.Level);
                UpdateWindow();
            }
        }

        private void SetupTask()
        {
            TaskPanel.Initialize(_levelTask.Targets);
        }

        /// <summary>
        /// The spinner is always in the opposite state to the content.
        /// </summary>
        private void EnableContent(bool value)
        {
            Spinner.SetActive(!value);
            Content.SetActive(value);
        }
    }
}
