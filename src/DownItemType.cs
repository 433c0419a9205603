// The game's own code, written from its callers: the kinds of item that drops to the bottom of
// the field (level tiles "binoculars", "compass", "flask"); None when a tile names none of them.
public enum DownItemType
{
    None,
    Binoculars,
    Compass,
    Flask
}
