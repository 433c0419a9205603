/*
 * Request window parameters for the lives flow; adds the call reason that RequestWindow forwards
 * to the lives request group.
 */
using Mitaro.TreasureHunters.Windows.Lives;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class RequestWindowLivesParams : RequestWindowParams
	{
        public LivesWindowCallReason CallReason;

        public RequestWindowLivesParams(RequestWindowType type, System.Action<bool> callback, LivesWindowCallReason callReason) 
            : base(type, callback)
		{
            CallReason = callReason;
        }
	}
}
