/*
 * Anchor button that leaves the metaworld for the regular map scene, passing the current
 * metaworld's scene id in the map params. It has no state to refresh.
 */
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows.LevelStart;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld
{
    public class ExitMetaworldButton : BaseAnchorButton
    {
        [Inject] 
        private IScenesController _scenesController;
        
        [Inject]
        private IMetaworldController _metaworldController;
        
        public override void UpdateState()
        {
        }

        private void OnClick()
        {
            _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, _metaworldController.GetCurrentMetaworldSceneId(), null));
        }
    }
}
