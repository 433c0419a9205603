/*
 * Developer panel with an injected input controller and win and lose click handlers.
 */
using Zenject;

namespace DevTools.Game
{
	public class DeveloperWinLosePanel : UnityEngine.MonoBehaviour
	{
		[Inject]
		private global::Game.InputController _inputController;

		private void WinButtonOnClick()
		{
			
		}

		private void LoseButtonOnClick()
		{

		}
	}
}
