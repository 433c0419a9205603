/*
 * Installs the paywall window under its window id. The sub-container gets the paywall sections
 * factory binding, and the parent container declares the closed-paywall signal so code outside the
 * window can subscribe to it.
 */
using JetBrains.Annotations;
using Windows.Match3Paywall.Sections;
using Windows.Match3Paywall.Signals;
using Zenject;

namespace Windows.Match3Paywall
{
    [UsedImplicitly]
    public class Match3PaywallWindowInstaller : WindowInstaller<Match3PaywallWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Paywall;
        
        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
        }

        protected override void BindContainer(DiContainer container)
        {
            base.BindContainer(container);
            container.DeclareSignal<UserClosedPaywallWindow>();
        }
    }
}
