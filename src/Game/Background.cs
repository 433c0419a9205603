/*
 * Sets the background sprite from the level type in the game scene's parameters. Normal and
 * pay-wall levels use one sprite, and both metaworld types use another. Any other type leaves the
 * sprite unchanged.
 */
using Scenes;
using UnityEngine;
using Zenject;

namespace Game
{
    public class Background : MonoBehaviour
    {
        [Inject]
        private readonly SceneParamsHolder _sceneParamsHolder;

        [SerializeField]
        private tk2dSprite _sprite;

        private void Start()
        {
            // Reads the parameters stored for the game scene. This happens in Start, after
            // injection has filled _sceneParamsHolder.
            var gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);

            switch (gameParams.LevelType)
            {
                case LevelType.Normal:
                case LevelType.PayWall:
                    _sprite.SetSprite("bg_level");
                    break;
                case LevelType.Metaworld:
                case LevelType.MetaworldV2:
                    _sprite.SetSprite("bg_level_metaworld");
                    break;
                default:
                    break;
            }
        }
    }
}
