/*
 * Opening parameters holding the tutorial window's optional close callback.
 */
using System;

namespace Windows
{
	public class TutorialWindowParams : BaseWindowParams
	{
		public Action Callback;

		public TutorialWindowParams(Action callback)
		{
			Callback = callback;
		}
	}
}
