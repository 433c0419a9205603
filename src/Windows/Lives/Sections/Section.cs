/*
 * Base for the Lives window sections that sell a refill of lives for 500 coins. Initialize writes
 * the price into the coins label and hooks up the buy button. On a click, the handler either
 * spends the coins, grants the missing lives, sends an analytics event and closes the window, or
 * opens the coins shop when coins are short. Setup must run before any purchase, because the
 * analytics event reads _params.Origin.
 */
using Analytics;
using Analytics.Main.Events.Attempts;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Resources.Coins;
using Models.Roots.Players.Resources.Lives;
using Rewards;
using TMPro;
using Utils;
using Windows.CoinsShop;
using Zenject;

namespace Windows.Lives.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] private readonly CoinsModel _coinsModel = null;
        [Inject] private readonly LivesModel _livesModel = null;
        [Inject] private readonly Rewarder _rewarder = null;
        [Inject] private readonly IAnalyticsSender _analyticsSender = null;
        [Inject] private readonly global::Modules.Lives.LivesManager _livesManager = null;

        [UnityEngine.SerializeField] private TextMeshPro _coinsTextMesh = null;
        [UnityEngine.SerializeField] private tk2dUIItem _buyButtonTextMesh = null;

        private LivesWindowParams _params;

        public void Setup(LivesWindowParams @params)
        {
            _params = @params;
        }

        protected override void Initialize()
        {
            base.Initialize();

            _buyButtonTextMesh.OnClick += OnBuyButtonClick;

            // The price 500 is formatted into the localized LivesWindowFor string. It has to match
            // the 500 used in the checks and deduction in OnBuyButtonClick.
            _coinsTextMesh.text = string.Format(Localizations.Localization.GetString(LocalizationStringId.LivesWindowFor),
                500);
        }

        protected override void Dispose()
        {
            base.Dispose();


            _buyButtonTextMesh.OnClick -= OnBuyButtonClick;
        }

        private void OnBuyButtonClick()
        {
            if (_coinsModel.CoinsCount >= 500)
            {
                // Tops lives up to 5. With 2 lives held, livesCount is 3 and a 3-life reward is
                // given. With 5 lives, the window just closes and no coins are spent.
                var livesCount = 5 - _livesModel.LivesCount;
                if (livesCount == 0)
                {
                    WindowsManager.CloseWindow(WindowId.Lives);
                    return;
                }

                // Coins are deducted before the reward is given. The analytics event is built by a
                // lambda passed to SendEventAsync, using the livesCount computed above.
                _coinsModel.CoinsCount -= 500;
                _rewarder.GiveReward(new CountableReward(RewardId.Lives,livesCount));
                _analyticsSender.SendEventAsync(() => new RestoreAttemptsEvent(_params.Origin, livesCount,
                    _livesManager.LivesTimerValue));

                WindowsManager.CloseWindow(WindowId.Lives);
            }
            else
            {
                // With fewer than 500 coins, the coins shop opens with a ForLives context for 500
                // coins, and the Lives window stays open.
                WindowsManager.OpenWindow(WindowId.CoinsShop, new CoinsShopWindowParams(new TransactionContext(CoinsPurchaseReason.ForLives, 500)));
            }
        }
    }
}
