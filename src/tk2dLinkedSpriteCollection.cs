/*
 * A serializable pairing of a sprite collection reference with a name.
 */
using System;

[Serializable]
public class tk2dLinkedSpriteCollection
{
    public tk2dSpriteCollection spriteCollection;
    public string name = string.Empty;
}
