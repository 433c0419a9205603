/*
 * Button whose click opens the seasons list window through the injected windows controller.
 */
using UnityEngine;
using Windows;
using Zenject;

namespace Map
{
    public class SeasonsListButton : MonoBehaviour
    {
        [Inject] private readonly IWindowsController _windowsController;

        public SeasonsListButton()
        {
        }

        private void OnClick() => _windowsController.OpenWindow(WindowType.SeasonsList);
    }
}
