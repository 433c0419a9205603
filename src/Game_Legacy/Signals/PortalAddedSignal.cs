/*
 * Zenject signal carrying a Portal; Portal fires it and PortalsBinder subscribes.
 */
namespace Game_Legacy.Signals
{
    public class PortalAddedSignal : Zenject.Signal<PortalAddedSignal, Portal>
    {
    }
}
