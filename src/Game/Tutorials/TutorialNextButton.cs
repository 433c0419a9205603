/*
 * Publishes UserClickedTutorialNextButton whenever OnButtonClick runs, and does nothing else.
 */
using Game.Tutorials.Events;
using UnityEngine;

namespace Game.Tutorials
{
    public class TutorialNextButton : MonoBehaviour
    {
        private void OnButtonClick() => EventPublisher.Publish(new UserClickedTutorialNextButton());
    }
}
