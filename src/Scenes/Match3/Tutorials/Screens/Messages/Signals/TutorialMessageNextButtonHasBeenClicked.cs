/*
 * Parameterless signal fired when the tutorial message's next button is clicked.
 */
using Zenject;

namespace Scenes.Match3.Tutorials.Screens.Messages.Signals
{
    public class TutorialMessageNextButtonHasBeenClicked : Signal<TutorialMessageNextButtonHasBeenClicked>
    {
    }
}
