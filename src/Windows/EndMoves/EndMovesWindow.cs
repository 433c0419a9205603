/*
 * Runs the window shown when a level runs out of moves. The player can end the level, buy five
 * extra moves for coins, or use a free-moves offer when one is allowed. The window adds the
 * SendAnalyticsForMoves handler when it initializes and removes it when it closes. While the
 * window is open, the UserBoughtMovesForCoins event that a coin purchase publishes reaches that
 * handler. The coin price is 400 plus 100 for each earlier purchase. The label text and the
 * purchase check both compute it the same way.
 */
using System.Collections.Generic;
using CrossPromo;
using Windows.EndMoves.Events;
using Ads;
using Analytics.NorneRio;
using Analytics.Main;
using Avatar;
using Core;
using DG.Tweening;
using Game.FreeMoves;
using Game.Lives;
using Game.Task;
using Game.MovesPurchasing;
using Game.Moves;
using Payment;
using Rewards;
using Social;
using Ads;
using Ads.AdsProviderLiquidVideo;
using Ads.AdsProviderPremium;
using Coins;
using Game.Global;
using Windows.Ad;
using UnityEngine;
using Windows.Bank;
using Zenject;
using Currency;

namespace Windows.EndMoves
{
    /// <summary>
    /// Extends BaseWindow, which supplies _windowsController and WindowType.
    /// </summary>
    public class EndMovesWindow : BaseWindow
    {
        [Inject] private readonly ITaskController _taskController;
        [Inject] private readonly CrossPromoController _crossPromoController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly IMovesController _movesController;
        [Inject] private readonly ISocialController _socialController;
        
        [Inject] private readonly IFreeMovesController _freeMovesController;
        [Inject] private readonly IMovesPurchasesController _movesPurchasesController;
        [Inject] private readonly ICoinsController _coinsController;
        [Inject] private readonly IRewardsController _rewardsController;
        
        [SerializeField] private GameObject _freeMovesAvailableGroup;
        [SerializeField] private GameObject _freeMovesUnavailableGroup;

        [SerializeField] private FreeMovesGroup _freeMovesGroup;
        
        [SerializeField] private List<TextMeshController> _prices = new List<TextMeshController>();

        public override void Initialize(BaseWindowParams @params)
        {
            // The handler is added before base.Initialize, so it is in place before anything the
            // base setup might publish.
            EventSubscriptions.Add<EventHandlers.SendAnalyticsForMoves>();

            base.Initialize(@params);
            
            // Free moves are offered only while the controller reports them available and they
            // have not been used yet in the current game.
            bool isFreeMovesAvailableGroup = _freeMovesController.IsFreeMovesAvailable && !_freeMovesController.IsFreeMovesUsedInThisGame;
            _freeMovesAvailableGroup.SetActive(isFreeMovesAvailableGroup);
            _freeMovesUnavailableGroup.SetActive(!isFreeMovesAvailableGroup);

            // The price grows by 100 per completed purchase, for example 2 earlier purchases give
            // 400 + 200 = 600 coins.
            var price = 400 + _movesPurchasesController.CurrentPurchasesCount * 100;
            
            _prices.ForEach(c => c.SetText(price.ToString()));

            // Only the visible group is initialized, so the video polling in FreeMovesGroup never
            // starts when free moves are hidden.
            if (isFreeMovesAvailableGroup)
            {
                _freeMovesGroup.Initialize();
            }
            
            _mainAnalyticsController.SendViewMoveStore();
        }

        public override void OnClose()
        {
            // Removes the handler that Initialize added, so the analytics stop once the window is
            // gone.
            EventSubscriptions.Remove<EventHandlers.SendAnalyticsForMoves>();

            base.OnClose();
        }

        private void EndGameButtonClick()
        {
            // The window is closed before LoseGame runs, and the loss is reported with the
            // EndMoves context.
            _windowsController.CloseWindow(WindowType.EndMoves);
            _taskController.LoseGame(LevelDefeat.LevelLoseContext.EndMoves);
        }
        
        /// <summary>
        /// Despite its name, this spends coins on moves. When the player has enough coins, it
        /// closes the window, takes the coins, adds 5 moves and publishes the purchase event.
        /// Otherwise it sends the player to the bank.
        /// </summary>
        private void BuyLivesButtonClick()
        {
            var price = 400 +
                        100 * _movesPurchasesController.CurrentPurchasesCount; 
            
            // Having exactly the price is enough, for example 600 coins against a price of 600.
            if (_coinsController.GetCoinsCount() >= price)
            {
                _windowsController.CloseWindow(WindowType.EndMoves);
            
                _coinsController.DecreaseCoinsCount(400 + 100 *
                                                                _movesPurchasesController.CurrentPurchasesCount);
                // The reward entry and the move increase both use 5, so the queued reward matches
                // the moves actually granted.
                _rewardsController.AddRewardToQueue(RewardType.Moves, 5);
                _movesController.IncreaseMoves(5);
                
                EventPublisher.Publish(new UserBoughtMovesForCoins());
            }
            else
            {
                // The bank receives the reason and the missing price, so it knows what the coins
                // are for.
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.Moves, price)));
            }
        }
    }
}
