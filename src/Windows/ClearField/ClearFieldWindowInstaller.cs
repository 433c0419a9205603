/*
 * Registers the clear-field window and installs its section bindings in the window's sub
 * container, which makes the section factory resolvable there.
 */
using Windows.ClearField.Sections;
using Zenject;

namespace Windows.ClearField
{
    public class ClearFieldWindowInstaller : WindowInstaller<ClearFieldWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.ClearField;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
        }
    }
}
