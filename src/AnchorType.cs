// The game's own code, written from its callers (GUIContainer, GUIContainerAnchor): the side of a
// container an anchor sits on.
public enum AnchorType
{
    Left,
    Right,
    Top,
    Bottom
}
