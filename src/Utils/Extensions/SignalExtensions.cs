// The game's own signal helper (no file of the project held it), written from its callers:
// `SignalExtensions.DeclareSignal<T>(Container)` in installers.
using Zenject;

namespace Utils.Extensions
{
    public static class SignalExtensions
    {
        public static void DeclareSignal<T>(DiContainer container)
        {
            container.DeclareSignal<T>();
        }
    }
}
