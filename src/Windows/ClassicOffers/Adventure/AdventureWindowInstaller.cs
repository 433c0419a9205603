/*
 * Registers the Adventure offer window; its prefab path comes from WindowId.Adventure.
 */
using Zenject;

namespace Windows.ClassicOffers.Adventure
{
    public class AdventureWindowInstaller : ClassicOfferWindowInstaller<AdventureWindowInstaller>
    {
        protected override WindowId WindowId => Windows.WindowId.Adventure;
    }
}
