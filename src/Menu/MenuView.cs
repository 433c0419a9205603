/*
 * Holds the menu's inspector-assigned buttons and animation settings for MenuController, and turns
 * play and update button clicks into PlayButtonClicked and ApplicationUpdateButtonClicked events.
 */
using System.Collections.Generic;
using GPG.Achievements;
using Menu.Events;
using UnityEngine;
using Zenject;

namespace Menu {
    public class MenuView : MonoBehaviour
    {
        [Inject] readonly IAchievementsController _achievementsController;

        public tk2dUIItem PlayButton;
        public float PauseBeforeButtonsAnimation;
        public GameObject ApplicationUpdateButton;
        
        /// <summary>
        /// Animated in list order, each button starting 0.2 seconds after the previous one.
        /// </summary>
        public List<Transform> ButtonsTransforms = new List<Transform>();
        
        void PlayButtonClick() {
            EventPublisher.Publish(new PlayButtonClicked());
        }

        void ApplicationUpdateButtonClick() {
            EventPublisher.Publish(new ApplicationUpdateButtonClicked());
        }
    }
}
