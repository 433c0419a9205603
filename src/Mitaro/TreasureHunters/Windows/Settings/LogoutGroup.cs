/*
 * Shows the signed-in social profile, with name, network icon and avatar, and replaces the buttons
 * with a spinner when logout is pressed. The view is rebuilt on every enable, and the avatar
 * subscription lasts from enable to disable.
 */
using Mitaro.TreasureHunters.Avatar;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Settings
{
	public class LogoutGroup : MonoBehaviour
	{
		[Inject] private readonly ISocialController _socialController;
		[Inject] private readonly AvatarController _avatarController;
		
		[SerializeField] private Renderer _photo;
		[SerializeField] private GameObject _dummy;
		[SerializeField] private GameObject _spinner;
		[SerializeField] private GameObject _buttonGroup;
		[SerializeField] private tk2dSprite _socialIconSprite;
		[SerializeField] private TextMeshController _name;

		private bool _isInjected;
		
		/// <summary>
		/// Unity runs the first OnEnable before Start, so _isInjected makes that call return early
		/// and Start performs the setup instead; later enables run it directly.
		/// </summary>
		private void Start()
		{
			_isInjected = true;
			OnEnable();
		}
		
		private void OnEnable()
		{
			if (!_isInjected)
			{
				return;
			}
			
			_buttonGroup.SetActive(true);
			_spinner.SetActive(false);
			_photo.gameObject.SetActive(false);
			_dummy.gameObject.SetActive(true);
			
			// Subscribing before LoadAvatar lets its completion reach OnAvatarLoaded; the dummy
			// placeholder stays visible until then.
			_avatarController.OnAvatarLoaded += OnAvatarLoaded;
			SocialProfile socialProfile = _socialController.GetCurrentCashedSocialProfile();
			_avatarController.LoadAvatar(socialProfile.PictureUrl, socialProfile.Uid, false);

			_socialIconSprite.SetSprite(GetSocialSpriteName());
			_name.SetText(socialProfile.Name.FirstCharsToUpper());
		}
		
		private void OnDisable()
		{
			_avatarController.OnAvatarLoaded -= OnAvatarLoaded;
		}
		
		private void OnAvatarLoaded(LoadedAvatarData avatarData)
		{
			_dummy.gameObject.SetActive(false);
			_photo.gameObject.SetActive(true);
			_photo.enabled = true;
            _photo.material.mainTexture = avatarData.Texture;
		}

		private void LogoutButtonClick()
		{
			_socialController.Logout(null);
			
			_buttonGroup.SetActive(false);
			_spinner.SetActive(true);
		}

		private string GetSocialSpriteName()
		{
			// Facebook, OK and VK map to their icon sprites; any other type returns an empty name.
			switch (_socialController.GetCurrentType())
			{
				case SocialNetworkType.Facebook:
					return "icon_FB";
				case SocialNetworkType.OK:
					return "icon_OK";
				case SocialNetworkType.VK:
					return "icon_VK";
			}

			return string.Empty;
		}
	}
}
