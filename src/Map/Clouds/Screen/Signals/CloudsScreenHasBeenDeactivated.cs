/*
 * A parameterless Zenject signal, declared by the clouds screen installer.
 */
using Zenject;

namespace Map.Clouds.Screen.Signals
{
    public class CloudsScreenHasBeenDeactivated : Signal<CloudsScreenHasBeenDeactivated>
    {
    }
}
