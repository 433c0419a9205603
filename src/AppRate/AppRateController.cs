/*
 * Tracks whether the user pressed the rate-app button, persisted in AppRateData. On the first
 * PostInitialize it copies the flag from ViralController, marks the transfer as done and saves.
 * Later runs skip that step, so from then on the flag is set through SetAppRateButtonPressed.
 */
using Scenes;
using UnityEngine;
using Zenject;

namespace AppRate
{
	public class AppRateController : IAppRateController, IPostInitializable
	{
		private readonly PlayerPrefsDataHolder<AppRateData> _dataHolder;

		public AppRateController(PlayerPrefsDataHolder<AppRateData> dataHolder)
		{
			_dataHolder = dataHolder;
		}

		public void PostInitialize()
		{
			if (_dataHolder.Data.IsDataTransferedFromViral)
			{
				return;
			}
			
			_dataHolder.Data.IsUserPressedRateButton = ViralController.IsAppRatePressed();
			_dataHolder.Data.IsDataTransferedFromViral = true;
			_dataHolder.WriteData();
		}

		public bool IsUserPressedAppRateButton() => _dataHolder.Data.IsUserPressedRateButton;

		public void SetAppRateButtonPressed()
		{
			_dataHolder.Data.IsUserPressedRateButton = true;
			_dataHolder.WriteData();
		}
	}
}
