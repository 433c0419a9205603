/*
 * Installs the settings, comix and exit button bindings into this container, in that order.
 */
using JetBrains.Annotations;
using Scenes.Modules.MainControls.Comix;
using Scenes.Modules.MainControls.Exit;
using Scenes.Modules.MainControls.Settings;
using Zenject;

namespace Menu.MainControls
{
    [UsedImplicitly]
    public class MainControlsInstaller : Installer<MainControlsInstaller>
    {
        public override void InstallBindings()
        {
            SettingsButtonInstaller.Install(Container);
            ComixButtonInstaller.Install(Container);
            ExitButtonInstaller.Install(Container);
        }
    }
}
