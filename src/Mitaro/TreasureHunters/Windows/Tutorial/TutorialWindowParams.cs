/*
 * Carries the action TutorialWindow invokes on close; it may be null.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.Tutorial
{
	public class TutorialWindowParams : BaseWindowParams
	{
		public Action Callback;

		public TutorialWindowParams(Action callback) {
			Callback = callback;
		}
	}
}
