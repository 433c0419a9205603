/*
 * Parameterless signal fired when the menu play button is clicked.
 */
using Zenject;

namespace Menu.Signals
{
    public class PlayButtonHasBeenClicked : Signal<PlayButtonHasBeenClicked>
    {
    }
}
