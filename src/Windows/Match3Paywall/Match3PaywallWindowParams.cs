/*
 * Immutable parameters for the paywall window: the context that decides whether the exit button
 * shows, and the paywall level info passed on to the chosen section.
 */
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;

namespace Windows.Match3Paywall
{
    public class Match3PaywallWindowParams : IWindowParams
    {
        public readonly Match3PaywallWindowContext Context;
        public readonly PaywallLevelInfo PaywallLevelInfo;
        
        public Match3PaywallWindowParams(Match3PaywallWindowContext context, PaywallLevelInfo paywallLevelInfo)
        {
            Context = context;
            PaywallLevelInfo = paywallLevelInfo;
        }
    }
}
