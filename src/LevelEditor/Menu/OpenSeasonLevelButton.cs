/*
 * Opens the season level window on click, passing no window parameters.
 */
using LevelEditor.Windows;
using UnityEngine;
using Zenject;

namespace LevelEditor.Menu
{
    public class OpenSeasonLevelButton : MonoBehaviour
    {
        [Inject] private readonly WindowsManager _windowsManager;

        private void OnClick()
        {
            _windowsManager.OpenWindow(WindowType.OpenSeasonLevel, null);
        }
    }
}
