/*
 * Adapts the map's bottom button row to the current social network, once at Start and again
 * whenever UpdateButtons is called.
 */
using UnityEngine;
using Zenject;
using Social;

namespace Map
{
	public class BottomPanel : MonoBehaviour
	{
		[SerializeField]
		private Transform _adsButton;
		[SerializeField]
		private SwitchableButton _mailButton;
		[SerializeField]
		private SwitchableButton _inviteButton;
		[SerializeField]
		private float _xForOk;
		[SerializeField]
		private float _xForOtherSocials;
		[SerializeField]
		private Transform _buttonsParent;

		[Inject]
		private ISocialController _socialController;

		/// <summary>
		/// Under SocialNetworkType.OK the mail and invite buttons get Switch(false) and the row
		/// moves to _xForOk; otherwise they get Switch(true) and the row moves to
		/// _xForOtherSocials. Y and Z are reset to zero.
		/// </summary>
		public void UpdateButtons()
		{
			var isOk = _socialController.GetCurrentType() == SocialNetworkType.OK;
			_mailButton.Switch(!isOk);
			_inviteButton.Switch(!isOk);
			_buttonsParent.localPosition = new Vector3(isOk ? _xForOk : _xForOtherSocials, 0, 0);
		}

		void Start()
		{
			UpdateButtons();
		}
	}
}
