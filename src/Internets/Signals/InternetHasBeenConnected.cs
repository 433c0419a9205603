// The game's own code, written from its callers: the social loginer, the version checker and the
// purchasers subscribe to it to retry once the connection comes back.
using Zenject;

namespace Internets.Signals
{
    /// <summary>
    /// Fired when the network becomes reachable again.
    /// </summary>
    public class InternetHasBeenConnected : Signal<InternetHasBeenConnected>
    {
    }
}
