/*
 * Lets a player on the end-of-moves screen ask friends for extra moves. It needs an internet
 * connection and a social login: without a connection it opens the no-internet window, and without
 * a login it opens the auth window. Otherwise it opens the request window. If that window reports
 * a request was sent, the player gets 3 moves, free moves are marked as used for this game, the
 * end-moves window closes and an event goes out for analytics.
 */
using Game_Legacy.FreeMoves;
using Game_Legacy.Moves;
using UnityEngine;
using Zenject;
using SocialNetworks;
using Social_Legacy;

namespace Windows_Legacy.EndMoves
{
    public class AskFriendsGroup : MonoBehaviour
    {
        [Inject] private readonly IFreeMovesController _freeMovesController;
        [Inject] private readonly IMovesController _movesController;
        [Inject] private readonly ISocialController _socialController;
        [Inject] private readonly Rewards_Legacy.IRewardsController _rewardsController;

        private void ButtonClick()
        {
            // The connection check comes first, so a logged-out player who is offline sees the
            // no-internet window, not the auth window.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            if (_socialController.GetCurrentType() == SocialNetworkId.None)
            {
                // The auth window is told the EndMoves reason and the last social network the
                // player used.
                WindowsManager.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(null,
                    Authorization.AuthWindowCallReason.EndMoves, Models.Model.Root.Player.Social.LastSocialNetworkId));
            }
            else
            {
                WindowsManager.OpenWindow(WindowType.Request, new Request.RequestWindowMovesParams(Request.RequestWindowType.Moves,
                    OnRequestWindowClosed));
            }
        }
        
        private void OnRequestWindowClosed(bool isRequested)
        {
            // A request window that closes without a request grants nothing and leaves the
            // end-moves window open.
            if (isRequested)
            {
                // Marking free moves as used makes EndMovesWindow.UpdateGroups hide the free-moves
                // group for the rest of the game.
                _freeMovesController.IsFreeMovesUsedInThisGame = true;
                _rewardsController.AddRewardToQueue(Rewards_Legacy.RewardType.Moves, 3);
                _movesController.IncreaseMoves(3);
                WindowsManager.CloseWindow(WindowType.EndMoves, true);
                EventPublisher.Publish(new Events.UserGetMovesForRequest());
            }
        }
    }
}
