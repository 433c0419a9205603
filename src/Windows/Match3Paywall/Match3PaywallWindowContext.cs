/*
 * Where the paywall window was opened: Map (0) or Match3Defeat (1).
 */
namespace Windows.Match3Paywall
{
	public enum Match3PaywallWindowContext
	{
			Map,
			Match3Defeat
	}
}
