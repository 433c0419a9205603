/*
 * Registers the cell and border factories as single shared instances, and declares the two cell
 * input signals so Cell's injected signal fields can be resolved.
 */
using Zenject;

namespace Match3.Fields.Cells
{
    public class CellsInstaller : Installer<CellsInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<CellsFactory>().ToSelf().AsSingle();

            Container.Bind<CellBordersFactory>().ToSelf().AsSingle();

            Container.DeclareSignal<Signals.CellHasBeenClicked>();
            Container.DeclareSignal<Signals.CellHasBeenEntered>();
        }
    }
}
