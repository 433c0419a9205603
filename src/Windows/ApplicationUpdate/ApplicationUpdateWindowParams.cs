/*
 * Carries the reason the update window was opened, plus an optional action that it runs when it
 * closes.
 */
using System;
using ApplicationUpdate;
namespace Windows.ApplicationUpdate
{
	public class ApplicationUpdateWindowParams : BaseWindowParams
	{
		public ApplicationUpdateCallReason CallReason;
		public Action Callback;

		public ApplicationUpdateWindowParams (ApplicationUpdateCallReason callReason, Action callback)
		{
			CallReason = callReason;
			Callback = callback;
		}
	}
}
