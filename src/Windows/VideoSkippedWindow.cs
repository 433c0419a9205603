/*
 * Window that sends one analytics event for a skipped paid video each time it is initialized.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class VideoSkippedWindow : BaseWindow
	{
		[Inject]
		private readonly IAnalyticsController _analyticsController;
		
		public override void Initialize(BaseWindowParams @params)
		{			
			base.Initialize(@params);

			_analyticsController.SendPaidAdScreenViewVideoSkippedEvent();
		}
	}
}
