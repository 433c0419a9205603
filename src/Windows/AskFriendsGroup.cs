/*
 * Handles the button on the out-of-moves screen that asks social friends for extra moves. It
 * checks connectivity first and sends a user with no social login to authorization. Otherwise it
 * opens the request window, and once a request is sent it grants 3 moves and swaps the
 * out-of-moves window for a reward window.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
    public class AskFriendsGroup : MonoBehaviour
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly IFreeMovesController _freeMovesController;
        [Inject] private readonly IMovesController _movesController;
        [Inject] private readonly ISocialController _socialController;

        private void ButtonClick()
        {
            // Without a connection neither authorization nor a friend request can proceed, so only
            // the no-internet window opens.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            // A NULL social type means no network is logged in, so the authorization window opens
            // with the EndMoves reason and the last used social type.
            if (_socialController.GetCurrentType() == SocialNetworkType.NULL)
            {
                _windowsController.OpenWindow(WindowType.Authorization, new AuthWindowParams(null, AuthWindowCallReason.EndMoves, UserDataHolder.GetLastSocialType()));
            }
            else 
            {
                _windowsController.OpenWindow(WindowType.Request, new RequestWindowMovesParams(RequestWindowType.Moves, OnRequestWindowClosed));
            }
        }
        
        private void OnRequestWindowClosed(bool isRequested)
        {
            if (isRequested)
            {
                // Setting this flag makes EndMovesWindow hide the free-moves offer for the rest of
                // the game.
                _freeMovesController.IsFreeMovesUsedInThisGame = true;
                _movesController.IncreaseMoves(3);
                // The out-of-moves window is closed before the reward window for the 3 moves
                // opens.
                _windowsController.CloseWindow(WindowType.EndMoves, immediately: false);
                _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(RewardType.Moves, 3));
            }
        }
    }
}
