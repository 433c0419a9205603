/*
 * Opening parameters for season offer windows; CallReason selects the transaction reason sent with
 * purchase analytics.
 */
using System;
using Windows;

namespace Windows
{
	public class SeasonOfferWindowParams : BaseWindowParams
	{
		public Action Callback;
		public PopupWindowCallReason CallReason;
		
		public SeasonOfferWindowParams(Action callback, PopupWindowCallReason callReason)
		{
			Callback = callback;
			CallReason = callReason;
		}
	}
}
