/*
 * Registers the booster-purchase window under WindowId.Bonuses with only the base bindings.
 */
using Zenject;

namespace Windows.Bonuses
{
    public class BonusesWindowInstaller : WindowInstaller<BonusesWindowInstaller>
    {
        protected override WindowId WindowId => Windows.WindowId.Bonuses;
    }
}
