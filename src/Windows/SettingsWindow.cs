/*
 * Settings window whose content depends on scene and login state. In the menu scene it shows an
 * authorized or not-authorized group according to whether a social network is active, and in other
 * scenes it shows a map group. It rebuilds that content on language changes and on social login
 * and logout, and blocks its colliders while a login is in progress.
 */
using UnityEngine;
using Facebook.Unity;
using Zenject;
using Avatar;
using Scenes;
using Social;
using Language;

namespace Windows
{
	public class SettingsWindow : BaseWindow
	{	
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private AvatarController _avatarController;
		
		[Inject]
		private IScenesController _scenesController;

		[Inject]
		private IAnalyticsController _analyticsController;

		[SerializeField]
		private GameObject _notAuthorizedGroup;

		[SerializeField]
		private GameObject _authorizedGroup;

		[SerializeField]
		private GameObject _mapGroup;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			LanguageController.OnLanguageChanged += OnLanguageChanged;

			// Every handler added here is removed in OnClose, so the window keeps receiving these
			// events until it closes through OnClose.
			_socialController.OnLogoutFinished += OnSocialLogoutFinished;
			_socialController.OnLoginFinished += OnSocialLoginFinished;
			_socialController.OnLoginStarted += OnLoginStarted;

			UpdateWindow();
			_analyticsController.SendSettingNavigationEvent();
		}

		public override void OnClose()
		{
			base.OnClose();
			
			LanguageController.OnLanguageChanged -= OnLanguageChanged;

			_socialController.OnLogoutFinished -= OnSocialLogoutFinished;
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
			_socialController.OnLoginStarted -= OnLoginStarted;
		}

		private void OnLanguageChanged()
		{
			UpdateWindow();
		}

		private void OnSocialLogoutFinished()
		{
			UpdateWindow();
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			SwitchColliders(true);

			bool success = loginResponse.Code == LoginCode.Success;

			UpdateWindow();

			if (!success) return;

		}
		
		private void OnLoginStarted()
		{
			SwitchColliders(false);
		}
		
		private void UpdateWindow()
		{
			// All three groups are hidden first, so exactly one is active after each rebuild.
			_notAuthorizedGroup.SetActive(false);
			_authorizedGroup.SetActive(false);
			_mapGroup.SetActive(false);

			if (_scenesController.CurrentScene == SceneId.Menu)
			{
				if (_socialController.GetCurrentType() != SocialNetworkType.None)
				{
					_authorizedGroup.SetActive(true);
				}
				else
				{
					_notAuthorizedGroup.SetActive(true);
				}
			}
			else
			{
				_mapGroup.SetActive(true);
			}
		}
		
		private void SwitchColliders(bool value)
		{
			if (_scenesController.CurrentScene != SceneId.Menu)
			{
				return;
			}

			// Passing true includes colliders on inactive children, so buttons that are hidden
			// when a login starts are also re-enabled afterward.
			var colliders = GetComponentsInChildren<BoxCollider>(true);

			foreach (var collider in colliders)
			{
				collider.enabled = value;
			}
		}
	}
}
