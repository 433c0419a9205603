/*
 * Publishes UserClickedTutorialNextButton when clicked, which finishes the current tutorial step
 * and shows the next.
 */
using Mitaro.TreasureHunters.Game.Tutorials.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class TutorialNextButton : MonoBehaviour
    {
        void OnButtonClick()
        {
            EventPublisher.Publish(new UserClickedTutorialNextButton());
        }
    }
}
