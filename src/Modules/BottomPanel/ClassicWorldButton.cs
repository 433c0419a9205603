/*
 * Button that loads the classic map scene, naming Portal as the scene it came from.
 */
using Map;
using Scenes;
using Utils.Buttons;

namespace Modules.BottomPanel
{
    public class ClassicWorldButton : Button
    {
        protected override void OnButtonClick()
        {
            ScenesManager.LoadScene(SceneId.Map, new MapParams(SceneId.Portal, MapStartMode.Classic));
        }
    }
}
