/*
 * Lists where the paywall window is opened from: the map or a defeat.
 */
namespace Windows.Paywall
{
	public enum PaywallWindowCallReason
	{
		FromMap,
		FromDefeat,
	}
}
