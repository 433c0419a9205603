/*
 * Holds the optional action that RateAppWindow runs on every close.
 */
using System;

namespace Windows.RateApp
{
	public partial class RateAppWindowParams : BaseWindowParams
	{
		public Action Callback;

		public RateAppWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
