/*
 * Copies AnimatedColor onto the sprite every frame, so animating that field recolors the sprite.
 */
using UnityEngine;

public class SpriteAnimationHelper : MonoBehaviour
{
    public tk2dSprite MainSprite;
    public Color AnimatedColor;

    void Update()
    {
        MainSprite.color = AnimatedColor;
    }
}
