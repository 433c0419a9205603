/*
 * Base request window parameters: which panel to show, and a callback that receives whether a
 * moves request was sent.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public abstract class RequestWindowParams : BaseWindowParams
	{
		public RequestWindowType Type;
		public Action<bool> Callback;

		public RequestWindowParams(RequestWindowType type, Action<bool> callback)
		{
			Type = type;
			Callback = callback;
		}
	}
}
