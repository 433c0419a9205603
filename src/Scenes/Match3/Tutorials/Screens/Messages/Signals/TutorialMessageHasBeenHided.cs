/*
 * Parameterless signal fired when the tutorial message's slide-out tween completes.
 */
using Zenject;

namespace Scenes.Match3.Tutorials.Screens.Messages.Signals
{
    public class TutorialMessageHasBeenHided : Signal<TutorialMessageHasBeenHided>
    {
    }
}
