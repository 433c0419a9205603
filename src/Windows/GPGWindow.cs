/*
 * Shows either a signed-out or a signed-in panel depending on Google Play Games authentication,
 * and lets the player sign in or open the achievements screen. Login hides both panels behind a
 * spinner; OnLoginFinished removes the spinner and reads the authentication state again.
 */
using UnityEngine;
using Zenject;
using GooglePlayGames;

namespace Windows
{
	public class GPGWindow : BaseWindow
	{
		[Inject] private readonly IAchievementsController _achievementsController;
		[Inject] private readonly IAnalyticsController _analyticsController;

		[SerializeField] private GameObject _noAuthorizedGroup;
		[SerializeField] private GameObject _authorizedGroup;
		[SerializeField] private GameObject _spinner;	

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			UpdateGroups();
			_analyticsController.SendOpenWindowGameServicesEvent();
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void UpdateGroups()
		{
			bool isAuthenticated = PlayGamesPlatform.Instance.IsAuthenticated();
			_noAuthorizedGroup.SetActive(!isAuthenticated);
			_authorizedGroup.SetActive(isAuthenticated);
		}

		private void LoginButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			_spinner.SetActive(true);
			// Both panels stay hidden while the login is in flight, so only the spinner is visible
			// until OnLoginFinished.
			_noAuthorizedGroup.SetActive(false);
			_authorizedGroup.SetActive(false);
			_achievementsController.Login(new GPGLoginParams(OnLoginFinished, GPGLoginCallReason.Manually));
		}

		private void AchievementsButtonClick()
		{
			Social.ShowAchievementsUI();
			_analyticsController.SendAchieveGameServicesEvent();
		}

		private void OnLoginFinished(bool isSuccess)
		{
			// isSuccess is ignored: the panels are chosen from IsAuthenticated alone, so a failed
			// login shows the signed-out panel again.
			_spinner.SetActive(false);
			UpdateGroups();
		}
	}
}
