/*
 * Shows the pre-level window for metaworld V2 levels, where the player can attach a booster to the
 * level from a free stock or by purchase. Initialize subscribes to the free-booster signal and to
 * purchase results, and OnClose removes both handlers, so the two calls must be paired. A purchase
 * swaps the content for a spinner. A free booster arriving, or a failed purchase, brings the
 * content back and refreshes the booster groups and the price. Level 0 also shows a booster
 * tutorial until the first buy press.
 */
using DG.Tweening;
using Boosters;
using Game;
using Sound;
using Tutorial;
using UI.Effects;
using UnityEngine;
using Analytics.Main;
using Zenject;
using GameScores;
using Language;
using Metaworld;
using Payment;
using Scenes;
using Social;
using Windows.LevelStart;

namespace Windows.LevelStartMetaworldV2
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

		[Inject]
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private IScenesController _scenesController;
		[Inject]
		private IMetaworldController _metaworldController;
		[Inject]
		private Metaworld.Signals.FreeBoosterAddedSignal _freeBossterAddedSignal;
		[Inject]
		private IPaymentController _paymentController;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;
	
		private TaskData _levelTask;
		private LevelStartWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			// Handlers are added before base.Initialize and removed in OnClose.
			_freeBossterAddedSignal.Event += OnFreeBoosterAdded;
			_paymentController.OnPurchaseFinished += OnPurchaseFinished;

			base.Initialize(@params);

			_params = @params as LevelStartWindowParams;
			_levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);

			UpdateWindow();

			if (!_metaworldController.MetaworldV2BoosterTutorialCompleted && _params.Level == 0) {
				BoosterTutorial.SetActive(true);
			}

			// The animator state depends on whether a booster is already attached to this level.
			GetAnimator().Play(!(_metaworldController.IsBoosterAttachedToLevel(_params.Level)) ? "NotAttachedBooster" : "AttachedBooster");
		}

		public override void OnClose()
		{
			_freeBossterAddedSignal.Event -= OnFreeBoosterAdded;
			_paymentController.OnPurchaseFinished -= OnPurchaseFinished;

			base.OnClose();
		}

		private void OnFreeBoosterAdded()
		{
			// A newly granted free booster is attached straight to this level, then the spinner is
			// replaced by the content.
			_metaworldController.AttachFreeBoosterToLevel(_params.Level);
			EnableContent(true);
			UpdateWindow();
		}

		private void OnPurchaseFinished(bool isSuccess) {
			// Only failure is handled here: the spinner is removed so the player can try again.
			// After a success this handler does nothing, and in this class only OnFreeBoosterAdded
			// brings the content back.
			if (!isSuccess) {
				EnableContent(true);
				UpdateWindow();
			}
		}

		private void StartButtonClick()
		{
			EventPublisher.Publish(new GameStart.Events.GameStartRequired(new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap)));
		}

		private void UpdateWindow()
		{
			string titleLangElement = LanguageController.GetText(LangElement.LevelStartWindowTitle);
			var displayedLevel = _params.Season * Constants.MAX_LEVEL_IN_SEASON + _params.Level;

			WindowTitle.SetText(string.Format(titleLangElement, displayedLevel + 1));

			var score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level, _params.LevelType);
			var isBoosterAttached = _metaworldController.IsBoosterAttachedToLevel(_params.Level);

			AttachedBoosterGroup.SetActive(isBoosterAttached);
			NotAttachedBoosterGroup.SetActive(!isBoosterAttached);

			SetupTask();

			// With no free boosters the button shows the store price; otherwise it offers the
			// booster for free.
			if (_metaworldController.GetFreeBoosters() == 0) {
				BoosterPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.MetaworldV2Booster));
			} else {
				BoosterPrice.SetText(LangElement.LevelStartMetaworldV2UseBoosterFree);
			}
		}

		private void BuyButtonClick()
		{

			// The first buy press on level 0 marks the tutorial as done and hides it.
			if (!_metaworldController.MetaworldV2BoosterTutorialCompleted && _params.Level == 0) {
				_metaworldController.MetaworldV2BoosterTutorialCompleted = true;
				BoosterTutorial.SetActive(false);
			}

			// Paid path: the spinner covers the content while the purchase runs, and a click
			// analytics event is sent first.
			if (_metaworldController.GetFreeBoosters() == 0) {
				EnableContent(false);
				_mainAnalyticsController.SendClickBuyEvent(ShopItemType.MetaworldV2Booster, new TransactionContext(TransactionReason.MetaworldV2Booster, 0));
				_paymentController.PurchaseItem(ShopItemType.MetaworldV2Booster);
			} else {
				// Free path: one free booster is attached at once, with no purchase.
				_metaworldController.AttachFreeBoosterToLevel(_params.Level);
				UpdateWindow();
			}
		}

		private void EnableContent(bool value) {
			Spinner.SetActive(!value);
			Content.SetActive(value);
		}

		private void SetupTask()
		{
			TaskPanel.Initialize(_levelTask.Targets);
		}

	}

}
