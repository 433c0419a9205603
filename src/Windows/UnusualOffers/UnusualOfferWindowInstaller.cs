/*
 * Base installer for unusual-offer windows. It binds Window from a prefab whose resource path is
 * built from WindowId, and it does not call the base binding.
 */
using Zenject;

namespace Windows.UnusualOffers
{
    public abstract class UnusualOfferWindowInstaller<TInstaller> : WindowInstaller<TInstaller>
        where TInstaller : Installer<TInstaller>
    {
        protected override void BindSubContainer(DiContainer subContainer)
        {
            // For example, NewSeasonOffer gives
            // Modules/Windows/Windows/UnusualOffers/NewSeasonOffer/NewSeasonOfferWindow.
            var resourcePath = $"Modules/Windows/Windows/UnusualOffers/{WindowId}/{WindowId}Window";
            subContainer
                .Bind<Window>()
                .ToSelf()
                .FromComponentInNewPrefabResource(resourcePath)
                .AsSingle();
        }
    }
}
