/*
 * Installs the map's main controls by running the settings button and exit button installers into
 * this container.
 */
using Scenes.Modules.MainControls.Exit;
using Scenes.Modules.MainControls.Settings;
using Zenject;

namespace Map.MainControls
{
    public class MainControlsInstaller : Installer<MainControlsInstaller>
    {
        public override void InstallBindings()
        {
            SettingsButtonInstaller.Install(Container);
            ExitButtonInstaller.Install(Container);
        }
    }
}
