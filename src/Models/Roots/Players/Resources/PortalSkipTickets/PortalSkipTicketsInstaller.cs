/*
 * Binds the portal skip tickets node taken from Model.Root, with its interfaces, as one instance,
 * and declares the UserGotPortalTicket signal for injection.
 */
using Models.Roots.Players.Resources.PortalSkipTickets.Signals;
using Zenject;

namespace Models.Roots.Players.Resources.PortalSkipTickets
{
    public class PortalSkipTicketsInstaller : Installer<PortalSkipTicketsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<PortalSkipTicketsModel>()
                .FromMethod(context => Model.Root.Player.Resources.PortalSkipTickets)
                .AsSingle();

            Container.DeclareSignal<UserGotPortalTicket>();
        }
    }
}
