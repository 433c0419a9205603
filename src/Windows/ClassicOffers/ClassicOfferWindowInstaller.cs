/*
 * Binds each offer window from a prefab resource whose folder and name derive from the WindowId.
 * For example, Adventure gives Modules/Windows/Windows/ClassicOffers/Adventure/AdventureWindow.
 */
using Zenject;

namespace Windows.ClassicOffers
{
    public abstract class ClassicOfferWindowInstaller<TInstaller> : WindowInstaller<TInstaller> where TInstaller : Installer<TInstaller>
    {
        protected override void BindSubContainer(DiContainer subContainer)
        {
            var prefabPath = $"Modules/Windows/Windows/ClassicOffers/{WindowId}/{WindowId}Window";
            subContainer
                .Bind<Window>()
                .ToSelf()
                .FromComponentInNewPrefabResource(prefabPath)
                .AsSingle();
        }
    }
}
