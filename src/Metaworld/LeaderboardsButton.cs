/*
 * Anchor button that opens the leaderboards through the injected controller; its UpdateState has
 * nothing to refresh.
 */
using Windows;
using Leaderboards;

namespace Metaworld
{
	public class LeaderboardsButton : BaseAnchorButton
	{
		[Zenject.Inject]
		private readonly ILeaderboardsController _leaderboardsController;
		
		public override void UpdateState()
		{
			
		}

		private void OnClick()
		{
			_leaderboardsController.ShowLeaderboards();
		}

		private void Start()
		{
			UpdateState();
		}
	}
}
