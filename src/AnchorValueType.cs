// The game's own code, written from its callers (GUIContainerAnchor.GetMeasure): a Relative
// anchor value is a share of the container's size, an Absolute one is in local units.
public enum AnchorValueType
{
    Relative,
    Absolute
}
