/*
 * Advances the tutorial one step when a destroyed object model is a treasure. Any other object
 * type is ignored. TutorialStep subscribes this handler only while a treasure-type step is
 * enabled.
 */
using Digger.Events;
using UnityEngine;

namespace Digger.Tutorials.EventHandlers
{
    public class ShowNextStepIfTreasureDestroyed : IEventHandler<ObjectModelDestroyed>
    {
        private readonly TutorialController _tutorialController;

        public ShowNextStepIfTreasureDestroyed(TutorialController tutorialController)
        {
            _tutorialController = tutorialController;
        }

        public void Handle(ObjectModelDestroyed eventMessage)
        {
            if (eventMessage.Object.ObjectType == ObjectType.Treasure)
            {
                _tutorialController.ShowNextStep();
            }
        }
    }
}
