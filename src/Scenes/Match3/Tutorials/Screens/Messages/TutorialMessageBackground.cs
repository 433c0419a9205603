/*
 * Stretches the sliced background sprite to the screen's width in pixels on initialization,
 * keeping its height.
 */
using Utils;
using UnityEngine;

namespace Scenes.Match3.Tutorials.Screens.Messages
{
    public class TutorialMessageBackground : MonoBeh
    {
        [SerializeField] private tk2dSlicedSprite _sprite;

        protected override void Initialize()
        {
            base.Initialize();
            _sprite.dimensions = new Vector2(Screen.width, _sprite.dimensions.y);
        }
    }
}
