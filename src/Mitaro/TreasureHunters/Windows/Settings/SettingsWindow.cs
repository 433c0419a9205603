/*
 * Shows one of three content groups in the settings window, chosen by the current scene and the
 * social login state, and rebuilds that choice whenever the language changes or a login or logout
 * finishes. Subscriptions made in Initialize are removed in OnClose, which also hides every group.
 * While a login is in progress in the menu scene the window's colliders are turned off.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Avatar;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Settings
{
	public class SettingsWindow : BaseWindow
	{
		[Inject] private ISocialController _socialController;
		[Inject] private AvatarController _avatarController;
		[Inject] private IScenesController _scenesController;
		[Inject] private IMainAnalyticsController _mainAnalyticsController;
		
		[SerializeField] private ContentGroup _notAuthorizedGroup;
		[SerializeField] private ContentGroup _authorizedGroup;
		[SerializeField] private ContentGroup _mapGroup;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			LanguageController.OnLanguageChanged += OnLanguageChanged;
			_socialController.OnLogoutFinished += OnSocialLogoutFinished;
			_socialController.OnLoginFinished += OnSocialLoginFinished;
			_socialController.OnLoginStarted += OnLoginStarted;
			
			UpdateWindow();
			
			_mainAnalyticsController.SendSettingNavigationEvent();
		}

		public override void OnClose()
		{
			base.OnClose();
			LanguageController.OnLanguageChanged -= OnLanguageChanged;
			_socialController.OnLogoutFinished -= OnSocialLogoutFinished;
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
			_socialController.OnLoginStarted -= OnLoginStarted;

			_notAuthorizedGroup.SetActive(false);
			_authorizedGroup.SetActive(false);
			_mapGroup.SetActive(false);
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

			// Only a code of 10 counts as success, but the window is rebuilt and the colliders
			// re-enabled in either case.
			bool isSuccess = loginResponse.Code == 10;
			
			UpdateWindow();
			
			if (!isSuccess)
			{
				return;
			}
		}

		private void OnLoginStarted()
		{
			SwitchColliders(false);
		}
		
		/// <summary>
		/// All groups are hidden first so exactly one ends up active: in the menu scene the
		/// authorized group if any social network is current and the not-authorized group
		/// otherwise, and in any other scene the map group.
		/// </summary>
		private void UpdateWindow()
		{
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
			// Passing true includes inactive children, so colliders inside currently hidden groups
			// are switched as well.
			BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider collider in colliders)
			{
				collider.enabled = value;
			}
		}
	}
}
