/*
 * Registers the Ad window's bindings: WindowId selects the Ad window, and BindSubContainer adds
 * the Ad sections factory after the base bindings.
 */
using Advertisement;
using Windows.Ad.Sections;
using Zenject;

namespace Windows.Ad
{
    public class AdWindowInstaller : WindowInstaller<AdWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Ad;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
        }
    }
}
