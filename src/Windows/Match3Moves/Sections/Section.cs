/*
 * Base for moves-window sections. Initialize subscribes the buy button and picks the price tier
 * from the purchase count, Setup stores the window params, and Dispose unsubscribes the button.
 * Buying with enough coins deducts the price, grants five moves, raises the purchase count and
 * sends two analytics events. After the window closes it passes the tier's reward types to
 * CreateSuperTiles. Without enough coins it opens the coins shop instead.
 */
namespace Windows.Match3Moves.Sections
{
    using Analytics;
    using Analytics.Main.Events.Match3.Moves;
    using Models.Roots.Players.Payments;
    using Models.Roots.Players.Resources.Coins;
    using Models.Roots.Players.Scenes.Match3.Moves;
    using Rewards;
    using TMPro;
    using UnityEngine;
    using Utils;
    using Windows.CoinsShop;
    using Zenject;
    
    public abstract class Section : MonoBeh
    {
        [Inject] private readonly MovesModel _movesModel;
        [Inject] private readonly CoinsModel _coinsModel;
        [Inject] private readonly Rewarder _rewarder;
        [Inject] protected readonly IAnalyticsSender _analyticsSender;
        
        [SerializeField] private tk2dUIItem _buyButtonUiItem;
        [SerializeField] private TextMeshPro _priceTextMesh;
        
        /// <summary>
        /// Chosen once in Initialize; a purchase raises the count but does not refresh this tier.
        /// </summary>
        protected Match3MovesWindowConstants.Reward _reward;
        protected Match3MovesWindowParams _params;
        
        
        public void Setup(Match3MovesWindowParams @params)
        {
            _params = @params;
        }
        
        
        protected override void Initialize()
        {
            base.Initialize();
            
            _buyButtonUiItem.OnClick += OnBuyButtonClick;

            var rewards = Match3MovesWindowConstants.Rewards;
            // The purchase count indexes the tier table, clamped to its last entry: with five
            // tiers, a count of 4 or more maps to index 4.
            var rewardIndex = Mathf.Min(_movesModel.CountOfMovesPurchasing, rewards.Count - 1);
            _reward = rewards[rewardIndex];
            _priceTextMesh.text = _reward.Price.ToString();
        }


        protected override void Dispose()
        {
            base.Dispose();
            
            _buyButtonUiItem.OnClick -= OnBuyButtonClick;
        }
        
        
        private void OnBuyButtonClick()
        {
            // Having exactly enough coins is accepted, so 400 coins buys the 400 tier and leaves
            // 0.
            if (_coinsModel.CoinsCount >= _reward.Price)
            {
                _coinsModel.CoinsCount -= _reward.Price;
                _rewarder.GiveReward(new CountableReward(RewardId.Moves, 5));
                _movesModel.CountOfMovesPurchasing++;

                _analyticsSender.SendEventAsync(() => new Analytics.NorneRio.Events.GetExtraMovesPurchaseEvent());
                _analyticsSender.SendEventAsync(() => new GetExtraMovesEvent(_reward.Price));

                WindowsManager.CloseWindow(WindowId.Match3Moves).Then(() =>
                {
                    _params.CreateSuperTiles(_reward.RewardsRewardTypes);
                });
            }
            else
            {
                // The shop opens with a ForMoves context for 5 moves, and the moves window stays
                // open.
                WindowsManager.OpenWindow(WindowId.CoinsShop, new CoinsShopWindowParams(new TransactionContext(CoinsPurchaseReason.ForMoves, 5)));
            }
        }
    }
}
