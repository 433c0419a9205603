/*
 * Ad contract; ShowAd reports its outcome later through a bool callback.
 */
using System;

public interface IAdsController
{
	bool IsVideoReady();

	void ReportSessionStarted();

	bool IsSessionReady();

	void ShowAd(AdsCallReason callReason, Action<bool> callback);
}
