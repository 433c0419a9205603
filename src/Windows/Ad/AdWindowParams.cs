/*
 * Carries the ad context for AdWindow, plus an optional callback that receives whether the ad was
 * watched successfully.
 */
using Ads;
using JetBrains.Annotations;

namespace Windows.Ad
{
    [UsedImplicitly]
	public partial class AdWindowParams : BaseWindowParams
	{
		public AdsContext CallReason;
		public System.Action<bool> Callback;

        public AdWindowParams(AdsContext callReason, System.Action<bool> callback = null)
		{
			CallReason = callReason;
            Callback = callback;
		}
	}
}
