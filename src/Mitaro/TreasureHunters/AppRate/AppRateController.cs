/*
 * Tracks whether the user pressed the rate button, kept in player-prefs data. On
 * post-initialization it copies the flag from ViralController once and marks the copy as done.
 * Later starts keep the locally stored value and do not read it again.
 */
using Zenject;

namespace Mitaro.TreasureHunters.AppRate {
	public class AppRateController : IAppRateController, IPostInitializable {
		private readonly PlayerPrefsDataHolder<AppRateData> _dataHolder;
		
		public AppRateController(PlayerPrefsDataHolder<AppRateData> dataHolder) {
			_dataHolder = dataHolder;
		}

		public void PostInitialize() {
			// The transfer marker is set and written together with the flag, so this block runs
			// only on the first start that lacks it.
			if (!_dataHolder.Data.IsDataTransferedFromViral) {
				_dataHolder.Data.IsUserPressedRateButton = ViralController.IsAppRatePressed();
				_dataHolder.Data.IsDataTransferedFromViral = true;
				_dataHolder.WriteData();
			}
		}

		public bool IsUserPressedAppRateButton() {
			return _dataHolder.Data.IsUserPressedRateButton;
		}

		public void SetAppRateButtonPressed() {
			_dataHolder.Data.IsUserPressedRateButton = true;
			_dataHolder.WriteData();
		}
	}
}
