/*
 * Parameterless Zenject signal fired after a completed purchase adds a portal skip ticket.
 */
namespace Models.Roots.Players.Resources.PortalSkipTickets.Signals
{
    using Zenject;

    public class UserGotPortalTicket : Signal<UserGotPortalTicket>
    {
    }
}
