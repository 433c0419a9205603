/*
 * The window shown when a level runs out of moves. It offers free moves when they apply, or
 * otherwise 5 moves for coins at a price that rises with each purchase. Higher price tiers also
 * include bonus super tiles, which are requested through an event. It listens for social login
 * results and subscribes the analytics handler while open, removing both on close. Ending the game
 * instead reports a loss to the tasks manager.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Main;
using Game_Legacy;
using Game_Legacy.FreeMoves;
using Game_Legacy.Moves;
using Game_Legacy.MovesPurchasing;
using Game_Legacy.Tasks;
using Currency;
using Social_Legacy;
using SocialNetworks;
using UnityEngine;
using Zenject;
using SocialNetworks.Adapters.SocialUtils;

namespace Windows_Legacy.EndMoves
{
    public class EndMovesWindow : BaseWindow
    {
        [Inject] 
        private readonly ITasksManager _tasksManager;
        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject]
        private readonly IMovesController _movesController;
        [Inject]
        private readonly ISocialController _socialController;
        [Inject]
        private readonly IFreeMovesController _freeMovesController;
        [Inject]
        private readonly ICoinsController _coinsController;
        [Inject]
        private readonly Rewards_Legacy.IRewardsController _rewardsController;
        
        
        [SerializeField]
        private GameObject _freeMovesAvailableGroup;
        [SerializeField]
        private GameObject _freeMovesUnavailableGroup;
        [SerializeField]
        private FreeMovesGroup _freeMovesGroup;
        [SerializeField]
        private List<TextMeshController> _prices = new List<TextMeshController>();
        [SerializeField]
        private GameObject[] _rewardIcons;
        [SerializeField]
        private TaskPanel _tasksPanel;
        
        /// <summary>
        /// Price tiers are indexed by the purchase count and capped at the last tier. For example,
        /// 0 purchases costs 400 with no tiles, 2 purchases costs 800 with cross and horizontal
        /// tiles, and 7 purchases uses the 1200 tier with all three tiles.
        /// </summary>
        private IList<AdditionalReward> _rewards = new List<AdditionalReward>
        {
            new AdditionalReward(400),
            new AdditionalReward(600, AdditionalReward.Type.SuperTileCross),
            new AdditionalReward(800, AdditionalReward.Type.SuperTileCross, AdditionalReward.Type.SuperTileHorizontal),
            new AdditionalReward(1000, AdditionalReward.Type.SuperTileCross, AdditionalReward.Type.SuperTileSuperLong),
            new AdditionalReward(1200, AdditionalReward.Type.SuperTileCross, AdditionalReward.Type.SuperTileHorizontal, AdditionalReward.Type.SuperTileSuperLong),
        };

        public override void Initialize(BaseWindowParams @params)
        {
            // Both subscriptions are made before base.Initialize and are undone in OnClose, so the
            // login handler and analytics handler live only while the window is open.
            _socialController.OnLoginFinished += OnLoginFinished;
            EventSubscriptions.Add<EventHandlers.SendAnalyticsForMoves>();
            base.Initialize(@params);
            UpdateGroups();
            _tasksPanel.Initialize(_tasksManager.Tasks);

            _mainAnalyticsController.SendViewMoveStore();
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnLoginFinished;
            EventSubscriptions.Remove<EventHandlers.SendAnalyticsForMoves>();
            base.OnClose();
        }

        private void UpdateGroups()
        {
            // Free moves are offered only if no moves have been bought yet, the controller reports
            // them available, and they were not already used this game.
            var isFreeMovesAvailable =
                MovesPurchasesCounter.CurrentPurchasesCount == 0 &&
                _freeMovesController.IsFreeMovesAvailable &&
                !_freeMovesController.IsFreeMovesUsedInThisGame;

            _freeMovesAvailableGroup.SetActive(isFreeMovesAvailable);
            _freeMovesUnavailableGroup.SetActive(!isFreeMovesAvailable);

            var rewardIndex = Mathf.Min(MovesPurchasesCounter.CurrentPurchasesCount, _rewards.Count - 1);
            // Every price label shows the same tier price, whichever group is visible.
            _prices.ForEach(c => c.SetText(_rewards[rewardIndex].Price.ToString()));

            if (isFreeMovesAvailable)
            {
                _freeMovesGroup.Initialize();
            }
            else
            {
                var items = _rewards[rewardIndex].Items;
                // _rewardIcons must have at least three entries, ordered cross, horizontal, super
                // long, to match the Type enum checks.
                _rewardIcons[0].SetActive(items.Contains(AdditionalReward.Type.SuperTileCross));
                _rewardIcons[1].SetActive(items.Contains(AdditionalReward.Type.SuperTileHorizontal));
                _rewardIcons[2].SetActive(items.Contains(AdditionalReward.Type.SuperTileSuperLong));    
            }
        }
        
        private void OnLoginFinished(LoginResponse response)
        {
            // A successful login, such as one started from AskFriendsGroup's auth window,
            // refreshes the groups without reopening the window.
            if (response.SocialNetworkId != SocialNetworkId.None)
            {
                UpdateGroups();
            }
        }
        
        private void EndGameButtonClick()
        {
            WindowsManager.CloseWindow(WindowType.EndMoves, true);
            _tasksManager.LoseGame(LevelDefeat.LevelLoseContext.EndMoves);
        }
        
        private void BuyLivesButtonClick()
        {
            var rewardIndex = Mathf.Min(MovesPurchasesCounter.CurrentPurchasesCount, _rewards.Count - 1);
            var reward = _rewards[rewardIndex];
            
            // When coins fall short, the bank opens with the Moves reason and this tier's price,
            // and the end-moves window stays open.
            if (_coinsController.GetCoinsCount() < reward.Price)
            {
                WindowsManager.OpenWindow(WindowType.Bank, new Bank.BankWindowParams(new Models.Roots.Players.Payments.TransactionContext_Legacy(Models.Roots.Players.Payments.TransactionContextType_Legacy.Default, Payment.TransactionReason.Moves, reward.Price)));
                return;
            }
            
            // The window closes before coins are taken and moves added; the purchase always grants
            // 5 moves.
            WindowsManager.CloseWindow(WindowType.EndMoves, true);

            _coinsController.DecreaseCoinsCount(reward.Price);
            _rewardsController.AddRewardToQueue(Rewards_Legacy.RewardType.Moves, 5);
            _movesController.IncreaseMoves(5);

            // The first tier has an empty Items array, so no super-tile request is published for
            // it.
            if (reward.Items.Length > 0)
            {
                EventPublisher.Publish(new Events.CreateSuperTilesRequest(reward.Items));
            }
            
            EventPublisher.Publish(new Events.UserBoughtMovesForCoins());
        }

        private void BuyOld()
        {
        }
        
        /// <summary>
        /// A price tier and its bonus super-tile types. Because the constructor takes params, a
        /// tier built with only a price gets an empty Items array rather than null.
        /// </summary>
        public struct AdditionalReward
        {
            public enum Type
            {
                SuperTileCross,
                SuperTileHorizontal,
                SuperTileSuperLong,
            }

            public AdditionalReward(int price, params Type[] rewards)
            {
                Items = rewards;
                Price = price;
            }
            
            public Type[] Items;
            public int Price;
        }
    }
}
