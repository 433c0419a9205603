/*
 * Control passes from a leaderboard request to the GPG controller's login, whose callback opens
 * the platform screen, while score reports skip login and go straight to the Play Games platform
 * instance.
 */
using Analytics.Main;
using GPG;
using UnityPlayGamesPlatform = GooglePlayGames.PlayGamesPlatform;

namespace Leaderboards
{
	/// <summary>
	/// The Google Play Games leaderboards: showing them logs the player in first; scores sent while logged out are
	/// dropped, as achievement updates are.
	/// </summary>
	public class LeaderboardsController : ILeaderboardsController
	{
		private readonly IGPGController _gpgController;
		private readonly IMainAnalyticsController _mainAnalyticsController;

		public LeaderboardsController(IGPGController gpgController, IMainAnalyticsController mainAnalyticsController)
		{
			_gpgController = gpgController;
			_mainAnalyticsController = mainAnalyticsController;
		}

		public void ShowLeaderboards()
		{
			_gpgController.Login(new GPGLoginParams(isSuccess =>
			{
				if (isSuccess)
				{
					// The view event fires only after a successful login, so a failed or cancelled
					// login is not counted as a leaderboard view.
					_mainAnalyticsController.SendLeaderboardsScreenViewEvent();
					UnityPlayGamesPlatform.Instance.ShowLeaderboardUI();
				}
			}, GPGLoginCallReason.Manually));
		}

		public void ReportScore(long score, GPGLeaderboardType leaderboardType)
		{
			if (UnityPlayGamesPlatform.Instance.IsAuthenticated())
			{
				// The board id is built from the enum name in lower case, so TopScores yields
				// "topscores" inside it; the null callback means the result is not observed.
				UnityPlayGamesPlatform.Instance.ReportScore(score, "<leaderboard-id-" + leaderboardType.ToString().ToLowerInvariant() + ">", null);
			}
		}

		public void ReportBestScore(long score, GPGLeaderboardType leaderboardType)
		{
			// No comparison with an earlier score happens here; a best score is posted exactly
			// like any other.
			ReportScore(score, leaderboardType);
		}
	}
}
