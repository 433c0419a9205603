/*
 * Scene component holding the play button, the update button, the intro pause and the button
 * transforms that the controller animates. Its click methods publish PlayButtonClicked and
 * ApplicationUpdateButtonClicked for handlers elsewhere to act on.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.GPG.Achievements;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Menu
{
	using Events;

	public class MenuView : MonoBehaviour
	{
		[Inject] 
		private readonly IAchievementsController _achievementsController;
		
		public tk2dUIItem PlayButton;
		public float PauseBeforeButtonsAnimation;
		public GameObject ApplicationUpdateButton;
		public List<Transform> ButtonsTransforms = new List<Transform>();
		
		private void PlayButtonClick()
		{
			EventPublisher.Publish(new PlayButtonClicked());
		}

		private void ApplicationUpdateButtonClick()
		{
			EventPublisher.Publish(new ApplicationUpdateButtonClicked());
		}
	}
}
