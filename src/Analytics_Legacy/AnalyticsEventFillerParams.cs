/*
 * Empty base type that the filler's generic constraint requires for the extra parameters passed to
 * Fill.
 */
namespace Analytics_Legacy
{
    public abstract class AnalyticsEventFillerParams
    {
    }
}
