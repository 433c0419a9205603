/*
 * Opens the seasons list window through the injected windows controller on click.
 */
using Mitaro.TreasureHunters.Windows;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
	public class SeasonsListButton : MonoBehaviour
	{
		[Inject] private readonly IWindowsController _windowsController;

		private void OnClick()
		{
			_windowsController.OpenWindow(WindowType.SeasonsList);
		}
	}
}
