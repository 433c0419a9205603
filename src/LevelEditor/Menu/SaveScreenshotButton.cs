/*
 * Saves a PNG screenshot to a path chosen in a save dialog. It runs from the button or from the
 * F12 key, which is checked every frame.
 */
using UnityEngine;

namespace LevelEditor.Menu
{
    public class SaveScreenshotButton : MonoBehaviour
    {
        private void OnClick()
        {
            var path = SFB.StandaloneFileBrowser.SaveFilePanel("Save screenshot", string.Empty, string.Empty, "png");
            if (!string.IsNullOrEmpty(path))
            {
                ScreenCapture.CaptureScreenshot(path);
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F12))
            {
                OnClick();
            }
        }
    }
}
