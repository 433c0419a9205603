/*
 * Parameterless signal fired whenever the tutorial message starts showing a message.
 */
using Zenject;

namespace Scenes.Match3.Tutorials.Screens.Messages.Signals
{
    public class TutorialMessageHasBeenShown : Signal<TutorialMessageHasBeenShown>
    {
        
    }
}
