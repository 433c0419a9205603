/*
 * Handles the button on the out-of-moves window that asks friends for extra moves. It needs a
 * connection and a logged-in social network; otherwise it opens the no-internet or login window
 * and stops. After a request is sent, the player gets three moves, free moves are marked used for
 * this game, the out-of-moves window closes and an event is published.
 */
using Game.FreeMoves;
using Game.Moves;
using Social;
using Windows.Authorization;
using Windows.Request;
using Zenject;
using UnityEngine;
using Rewards;
using Windows.EndMoves.Events;

namespace Windows.EndMoves
{
	public class AskFriendsGroup : MonoBehaviour
	{
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly IFreeMovesController _freeMovesController;
		[Inject] private readonly IMovesController _movesController;
        [Inject]
	    private readonly ISocialController _socialController;
        [Inject]
	    private readonly IRewardsController _rewardsController;

		private void ButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);				
				return;
			}
			if (_socialController.GetCurrentType() == SocialNetworkType.None)
			{
				// The login window gets no callback, so after logging in the user has to press the
				// button again.
				_windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(null, AuthWindowCallReason.EndMoves, UserDataHolder.GetLastSocialType()));
				return;
			}
			_windowsController.OpenWindow(WindowType.Request, new RequestWindowMovesParams(RequestWindowType.Moves, OnRequestWindowClosed));
		}

		private void OnRequestWindowClosed(bool isRequested)
		{
			// A closed request window that sent nothing leaves the moves and windows unchanged.
			if (isRequested)
			{
				_freeMovesController.IsFreeMovesUsedInThisGame = true;
				// The same three moves go to the reward queue and the moves counter; change both
				// counts together.
				_rewardsController.AddRewardToQueue(RewardType.Moves, 3);
				_movesController.IncreaseMoves(3);
				_windowsController.CloseWindow(WindowType.EndMoves);
                EventPublisher.Publish(new UserGetMovesForRequest());
			}
		}
	}
}
