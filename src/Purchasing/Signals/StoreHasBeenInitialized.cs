/*
 * Parameterless signal fired when store initialization succeeds.
 */
using Zenject;

namespace Purchasing.Signals
{
    public class StoreHasBeenInitialized : Signal<StoreHasBeenInitialized>
    { }
}
