// The game's own blackout base (no file of the project held it), written from its caller WindowBlackout: a scene
// object whose sprite darkens the screen; the subclass fades the sprite's alpha.
using UnityEngine;

namespace Utils.Masks
{
    public class ScreenBlackout : MonoBeh
    {
        [SerializeField] protected tk2dSprite _sprite;
    }
}
