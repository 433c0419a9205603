/*
 * Default settings-button behaviour: it opens the settings window without any checks.
 */
using UnityEngine;
using Windows;

namespace Scenes.Modules.MainControls.Settings
{
	public class StandartClickHandler : IClickHandler
	{
		public void Handle()
		{
			WindowsManager.OpenWindow(WindowId.Settings);
		}
	}
}
