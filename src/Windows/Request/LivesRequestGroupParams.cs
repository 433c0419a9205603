/*
 * Carries the lives window call reason, which is logged with each request sent.
 */
using Windows.Lives;

namespace Windows.Request
{
	public class LivesRequestGroupParams : BaseRequestGroupParams
	{
		public LivesWindowCallReason CallReason;
		
		public LivesRequestGroupParams(LivesWindowCallReason callReason)
		{
			CallReason = callReason;
		}
	}
}
