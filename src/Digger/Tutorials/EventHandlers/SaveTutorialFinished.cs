/*
 * Handles TutorialFinished by marking the tutorial as completed in the progress controller. It
 * skips the save when the flag is already set, so repeated finish events do not save again.
 */
using Digger.Tutorials.Events;

namespace Digger.Tutorials.EventHandlers
{
    public class SaveTutorialFinished : IEventHandler<TutorialFinished>
    {
        private readonly DiggerProgressController _diggerProgressController;

        public SaveTutorialFinished(DiggerProgressController diggerProgressController)
        {
            _diggerProgressController = diggerProgressController;
        }

        public void Handle(TutorialFinished eventMessage)
        {
            if (!_diggerProgressController.IsTutorialCompleted)
            {
                _diggerProgressController.SaveTutorialCompleted();
            }
        }
    }
}
