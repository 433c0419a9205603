/*
 * Offers a booster for sale in packs of three and nine, paid in coins. Setup fills title,
 * description, prices and icons from BonusesConstants for the bonus in the params and sends a
 * screen-view event, and each button calls BuyPackage with its pack size. A purchase with enough
 * coins deducts the price, grants the boosters, reports the purchase and closes the window.
 * Otherwise the coins shop opens with the price as purchase context, and this window stays open.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Roots.Players.Resources.Coins;
using Prefs;
using Rewards;
using Scenes.Match3.Bonuses;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Windows.Bonuses
{
    public class BonusesWindow : ParameterizedWindow<BonusesWindowParams>
    {
        /// <summary>
        /// Pack sizes, matched against PacksPrices entries by Count and also used as the reward
        /// amount.
        /// </summary>
        private const int THREE_PACKAGE_COUNT = 3;
        private const int NINE_PACKAGE_COUNT = 9;
        
        [Inject] private readonly CoinsModel _coinsModel;
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly Analytics.IAnalyticsSender _analyticsSender;

        [SerializeField] private TextMeshPro _windowTitleTextMesh;
        [SerializeField] private TextMeshPro _bonusDescriptionTextMesh;
        [SerializeField] private TextMeshPro _threePriceTextMesh;
        [SerializeField] private TextMeshPro _nineOldPriceTextMesh;
        [SerializeField] private TextMeshPro _ninePriceTextMesh;
        [SerializeField] private tk2dUIItem _threeButtonUiItem;
        [SerializeField] private tk2dUIItem _nineButtonUiItem;
        [SerializeField] private tk2dSprite _bigIconSprite;
        [SerializeField] private List<tk2dSprite> _iconsSprites;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _threeButtonUiItem.OnClick += OnThreeButtonClick;
            _nineButtonUiItem.OnClick += OnNineButtonClick;
            _windowTitleTextMesh.text = BonusesConstants.GetNameString(_params.BonusId);
            _bonusDescriptionTextMesh.text = BonusesConstants.GetDescriptionString(_params.BonusId);
            // First throws if PacksPrices has no entry for this bonus and count, so each bonus
            // needs both a 3-pack and a 9-pack entry.
            var threePack = BonusesConstants.PacksPrices.First(p => p.BonusId == _params.BonusId && p.Count == THREE_PACKAGE_COUNT);
            _threePriceTextMesh.text = threePack.Price.ToString();
            var ninePack = BonusesConstants.PacksPrices.First(p => p.BonusId == _params.BonusId && p.Count == NINE_PACKAGE_COUNT);
            // The nine-pack shows both its undiscounted price and its actual price.
            _nineOldPriceTextMesh.text = ninePack.PriceWithoutDiscount.ToString();
            _ninePriceTextMesh.text = ninePack.Price.ToString();
            _bigIconSprite.SetSprite($"booster_{_params.BonusId.FastToString().ToLower()}_big");
            _iconsSprites.ForEach(s => s.SetSprite($"booster_{_params.BonusId.ToString().ToLower()}"));
            _analyticsSender.SendEventAsync(() => new Analytics.Main.Events.Match3.Bonuses.PurchaseBonusScreenView(_params.BonusId));
        }

        public override void Teardown()
        {
            base.Teardown();
            _threeButtonUiItem.OnClick -= OnThreeButtonClick;
            _nineButtonUiItem.OnClick -= OnNineButtonClick;
        }

        private void OnThreeButtonClick()
        {
            BuyPackage(THREE_PACKAGE_COUNT);
        }

        private void OnNineButtonClick()
        {
            BuyPackage(NINE_PACKAGE_COUNT);
        }

        private void BuyPackage(int count)
        {
            var package = BonusesConstants.PacksPrices.First(p => p.BonusId == _params.BonusId && p.Count == count);
            // For example, with 100 coins and a pack price of 120 the check fails and the coins
            // shop opens; with 150 coins the balance drops to 30.
            if (_coinsModel.CoinsCount >= package.Price)
            {
                _coinsModel.CoinsCount -= package.Price;
                // The reward amount is the pack size, not the price.
                _rewarder.GiveReward(new CountableReward(RewardId.Bonuses, count, _params.BonusId));
                _analyticsSender.SendEventAsync(() => new Analytics.Main.Events.Match3.Bonuses.PurchaseBonusEvent(_params.BonusId, false, count));
                CloseThisWindow();
                return;
            }
            // This path neither charges coins nor closes this window.
            WindowsManager.OpenWindow(WindowId.CoinsShop, new CoinsShop.CoinsShopWindowParams(new Models.Roots.Players.Payments.TransactionContext(Models.Roots.Players.Payments.CoinsPurchaseReason.ForBonuses, package.Price)));
        }
    }
}
