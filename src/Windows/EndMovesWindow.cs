/*
 * Out-of-moves window. It offers extra moves for coins, a free-moves group while that offer is
 * still open this game, or ending the game as a loss. The coin price grows by 100 with each
 * earlier moves purchase and is written to every price label.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class EndMovesWindow : BaseWindow
    {
        [Inject] private readonly ITaskController _taskController;
        [Inject] private readonly CrossPromoController _crossPromoController;
        [Inject] private readonly IAnalyticsController _analyticsController;
        [Inject] private readonly IMovesController _movesController;
        [Inject] private readonly ISocialController _socialController;
        [Inject] private readonly IFreeMovesController _freeMovesController;
        [Inject] private readonly ISeasonOffersController _seasonOffersController;

        [SerializeField] private GameObject _freeMovesAvailableGroup;
        [SerializeField] private GameObject _freeMovesUnavailableGroup;

        [SerializeField] private FreeMovesGroup _freeMovesGroup;

        [SerializeField] private List<TextMeshController> _prices = new List<TextMeshController>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            // Free moves are offered only when the controller allows them and none have been taken
            // this game; AskFriendsGroup sets the second flag.
            bool isFreeMovesAvailable = _freeMovesController.IsFreeMovesAvailable && !_freeMovesController.IsFreeMovesUsedInThisGame;
            _freeMovesAvailableGroup.SetActive(isFreeMovesAvailable);
            _freeMovesUnavailableGroup.SetActive(!isFreeMovesAvailable);
            // Example: with 2 earlier purchases the price is 400 + 2 × 100 = 600.
            int price = 400 + UserDataHolder.MovesPurchasesCount * 100;
            _prices.ForEach(c => c.SetText(price.ToString()));

            if (isFreeMovesAvailable)
            {
                _freeMovesGroup.Initialize();
            }
            
            _analyticsController.SendViewMoveStore();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void EndGameButtonClick()
        {
            _windowsController.CloseWindow(WindowType.EndMoves);
            _taskController.LoseGame(LevelDefeatCallReason.Lose);
        }

        private void BuyLivesButtonClick()
        {
            // This repeats the displayed price formula, so the two must change together.
            if (UserDataHolder.GetCoins() >= 400 + 100 * UserDataHolder.MovesPurchasesCount)
            {
                _analyticsController.SendGetExtraMovesEvent();
                // The purchase is recorded in the season offer conditions that apply after a
                // level.
                _seasonOffersController.GetAfterLevelShowConditions().IsUserBoughtMoves = true;
                _windowsController.CloseWindow(WindowType.EndMoves);
                UserDataHolder.BuyMoves();
                // A purchase adds 5 moves. Without enough coins the bank opens for the moves item
                // instead.
                _movesController.IncreaseMoves(5);
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Moves, TransactionCallReason.Moves));
            }
        }
    }
}
