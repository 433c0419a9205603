/*
 * Keeps the base window bindings for WindowId.Settings and installs the Helps module into the same
 * sub-container.
 */
using Windows.Settings.Helps;
using Zenject;

namespace Windows.Settings
{
    public class SettingsWindowInstaller : WindowInstaller<SettingsWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Settings;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            HelpsInstaller.Install(subContainer);
        }
    }
}
