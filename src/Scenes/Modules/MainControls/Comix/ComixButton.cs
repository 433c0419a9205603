/*
 * Button that loads the comix scene, ignoring clicks while the window blackout or the loading
 * screen is active.
 */
using JetBrains.Annotations;
using Scenes.Loading;
using Utils.Buttons;
using Windows;
using Zenject;

namespace Scenes.Modules.MainControls.Comix
{
    [UsedImplicitly]
    public class ComixButton : Button
    {
        [Inject] private readonly LoadingScreen _loadingScreen;
        [Inject] private readonly WindowBlackout _windowBlackout;

        protected override void OnButtonClick()
        {
            if (_windowBlackout.IsActive || _loadingScreen.IsActive)
                return;
            ScenesManager.LoadScene(SceneId.Comix);
        }
    }
}
