/*
 * A parameterless Zenject signal, fired when a clouds screen state's OK button is clicked.
 */
using Zenject;

namespace Map.Clouds.Screen.Signals
{
    public class StateExitButtonHasBeenClicked : Signal<StateExitButtonHasBeenClicked>
    {
    }
}
