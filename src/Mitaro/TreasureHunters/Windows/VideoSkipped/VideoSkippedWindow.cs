/*
 * A window whose only addition to the base is sending the paid-ad video-skipped analytics event
 * each time it is initialized.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.VideoSkipped
{
	public class VideoSkippedWindow : BaseWindow
	{
		[Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			
			_mainAnalyticsController.SendPaidAdScreenViewVideoSkippedEvent();
		}
	}
}
