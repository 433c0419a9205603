/*
 * Advances the tutorial one step when a destroyed object model is a block. Any other object type
 * is ignored. TutorialStep subscribes this handler only while a block-type step is enabled.
 */
using Digger.Events;
using UnityEngine;

namespace Digger.Tutorials.EventHandlers
{
    public class ShowNextStepIfBlockDestroyed : IEventHandler<ObjectModelDestroyed>
    {
        private readonly TutorialController _tutorialController;

        public ShowNextStepIfBlockDestroyed(TutorialController tutorialController)
        {
            _tutorialController = tutorialController;
        }

        public void Handle(ObjectModelDestroyed eventMessage)
        {
            if (eventMessage.Object.ObjectType == ObjectType.Block)
            {
                _tutorialController.ShowNextStep();
            }
        }
    }
}
