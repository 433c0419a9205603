/*
 * Base for paywall sections; the level-info overload does nothing unless a subclass overrides it.
 */
using Utils;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;

namespace Windows.Match3Paywall.Sections
{
    public abstract class Section : MonoBeh
    {
        public virtual void Initialize(PaywallLevelInfo paywallLevelInfo)
        {
        }
    }
}
