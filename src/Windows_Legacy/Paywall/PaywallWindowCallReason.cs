/*
 * Codes where the paywall window is opened from: FromMap (0) or FromDefeat (1).
 */
namespace Windows_Legacy.Paywall
{
    public enum PaywallWindowCallReason
    {
        FromMap = 0,
        FromDefeat = 1,
    }
}
