/*
 * Forwards clicks from the tk2dUIItem on the same game object to the PlayButtonHasBeenClicked
 * signal, which the menu-scene controllers listen to.
 */
using Menu.Signals;
using UnityEngine;
using Utils;
using Zenject;

namespace Menu
{
    public class PlayButton : MonoBeh
    {
        [Inject] private readonly PlayButtonHasBeenClicked _playButtonHasBeenClicked;

        private tk2dUIItem _uiItem;

        protected override void Initialize()
        {
            base.Initialize();
            // GetComponent needs a tk2dUIItem on this same object; without one it returns null and
            // the subscription below throws.
            _uiItem = GetComponent<tk2dUIItem>();
            _uiItem.OnClick += OnPlayButtonClick;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _uiItem.OnClick -= OnPlayButtonClick;
        }

        private void OnPlayButtonClick()
        {
            _playButtonHasBeenClicked.Fire();
        }
    }
}
