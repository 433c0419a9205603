/*
 * Carries the lives window call reason, which the lives request group reports in analytics.
 */
namespace Windows_Legacy.Request
{
	public class LivesRequestGroupParams : BaseRequestGroupParams
	{
		public Lives.LivesWindowCallReason CallReason;
		
		public LivesRequestGroupParams(Lives.LivesWindowCallReason callReason) : base()
		{
			CallReason = callReason;
		}
	}
}
