/*
 * Binds a toggle to the injected ServerConfig's IsSyncEnable flag. The toggle starts from the
 * config value, and each switch writes the new value back.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DeveloperEditor
{
	public class SyncGroup : MonoBehaviour
	{
		[Inject]
		private readonly ServerConfig _serverConfig;

		[SerializeField]
		private Toggle _paywallToggle;

		#region MonoBehaviour lifecycle

		private void Start()
		{
			_paywallToggle.Switch(_serverConfig.IsSyncEnable, false);
			_paywallToggle.OnSwitched += ToggleOnSwitched;
		}

		private void OnDestroy()
		{
			// Unsubscribing here stops the toggle from calling into this component after it is
			// destroyed.
			_paywallToggle.OnSwitched -= ToggleOnSwitched;
		}

		#endregion

		private void ToggleOnSwitched(bool value)
		{
			_serverConfig.IsSyncEnable = value;
		}
	}
}
