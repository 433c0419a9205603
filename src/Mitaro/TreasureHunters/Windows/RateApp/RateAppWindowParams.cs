/*
 * Holds an optional action that RateAppWindow invokes when it closes.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.RateApp
{
	public class RateAppWindowParams : BaseWindowParams
	{
		public Action Callback;

		public RateAppWindowParams(Action callback)
		{
			Callback = callback;		
		}
	}
}
