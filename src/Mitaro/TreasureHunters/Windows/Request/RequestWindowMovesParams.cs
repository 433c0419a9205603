/*
 * Request window parameters for the moves flow; they add nothing to the base type and callback.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class RequestWindowMovesParams : Mitaro.TreasureHunters.Windows.Request.RequestWindowParams
	{
		public RequestWindowMovesParams(RequestWindowType type, Action<bool> callback) : base(type, callback)
		{
			
		}
	}
}
