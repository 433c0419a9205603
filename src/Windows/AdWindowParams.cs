/*
 * Parameters for AdWindow: why the ad is offered, and a callback told whether it succeeded.
 */
using System;

namespace Windows
{
	public class AdWindowParams : BaseWindowParams
	{
		public AdsCallReason CallReason;
		public Action<bool> Callback;

		public AdWindowParams(AdsCallReason callReason, Action<bool> callback)
		{
			CallReason = callReason;
			Callback = callback;
		}
	}
}
