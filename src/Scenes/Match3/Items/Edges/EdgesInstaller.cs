/*
 * Installs the portal bindings into the same container and declares the edge-created signal that
 * Edge fires during setup.
 */
using Match3.Items.Edges.Portals;
using Scenes.Match3.Items.Edges.Signals;
using Zenject;

namespace Scenes.Match3.Items.Edges
{
    public class EdgesInstaller : Installer<EdgesInstaller>
    {
        public override void InstallBindings()
        {
            PortalsInstaller.Install(Container);
            Container.DeclareSignal<EdgeHasBeenCreated>();
        }
    }
}
