/*
 * Registers the Fairytale window under its id and installs the section bindings in its sub
 * container, so the window's SectionsFactory can be injected.
 */
using Windows.ClassicOffers.Fairytale.Sections;
using Zenject;

namespace Windows.ClassicOffers.Fairytale
{
    public class FairytaleWindowInstaller : ClassicOfferWindowInstaller<FairytaleWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Fairytale;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
        }
    }
}
