/*
 * Carries the optional callback the daily bonus window runs after the reward is claimed.
 */
using System;

namespace Windows.DailyBonus
{
	public class DailyBonusWindowParams : BaseWindowParams
	{
		public Action Callback;

		public DailyBonusWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
