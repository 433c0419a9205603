// The game's own code, written from its callers: the item files key their property table by
// ItemPropertyType and BaseItem reads it back by ItemProperty, so the numbers are those of
// ItemProperty; Color and Mixer are the names some items use for Colorable and Mixerable.
public enum ItemPropertyType
{
    Movable = 0,
    Colorable = 1,
    Color = Colorable,
    Selectable = 3,
    Targetable = 4,
    Superable = 5,
    Flareable = 7,
    Hintable = 8,
    Mixerable = 9,
    Mixer = Mixerable,
    SubstrateBlocker = 10
}
