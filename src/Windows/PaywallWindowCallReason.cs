/*
 * Two reasons the paywall window is called: from map or defeat.
 */
namespace Windows
{
	public enum PaywallWindowCallReason
	{
		FromMap,
		FromDefeat
	}
}
