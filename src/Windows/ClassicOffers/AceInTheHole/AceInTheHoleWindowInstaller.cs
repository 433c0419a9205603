/*
 * Registers the AceInTheHole offer window, whose prefab path is built from WindowId.AceInTheHole.
 */
using Zenject;

namespace Windows.ClassicOffers.AceInTheHole
{
    public class AceInTheHoleWindowInstaller : ClassicOfferWindowInstaller<AceInTheHoleWindowInstaller>
    {
        protected override WindowId WindowId => Windows.WindowId.AceInTheHole;
    }
}
