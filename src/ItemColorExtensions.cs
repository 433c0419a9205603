// The game's own code, written from its callers: LevelLoading.Targets turns the colour names of
// Constants.COLOR_NAMES into item colours, and LevelFieldData reads the level's tiles by the same table;
// the generator data (Game.OwlGeneratorData, ParrotGeneratorData, ...) builds level-file keys back from them.
public static class ItemColorExtensions
{
    /// <summary>
    /// "yellow" gives Orange and "orange" gives White, as in the level files. Unknown or empty names
    /// give None.
    /// </summary>
    public static ItemColor GetItemColor(this string colorName)
    {
        switch (colorName)
        {
            case "blue":
                return ItemColor.Blue;
            case "green":
                return ItemColor.Green;
            case "red":
                return ItemColor.Red;
            case "purple":
                return ItemColor.Purple;
            case "yellow":
                return ItemColor.Orange;
            case "orange":
                return ItemColor.White;
            default:
                return ItemColor.None;
        }
    }

    /// <summary>
    /// The name the level files use for a colour, the inverse of GetItemColor: Orange gives "yellow"
    /// and White gives "orange". None gives an empty name.
    /// </summary>
    public static string GetServerName(this ItemColor color)
    {
        switch (color)
        {
            case ItemColor.Blue:
                return "blue";
            case ItemColor.Green:
                return "green";
            case ItemColor.Red:
                return "red";
            case ItemColor.Purple:
                return "purple";
            case ItemColor.Orange:
                return "yellow";
            case ItemColor.White:
                return "orange";
            default:
                return string.Empty;
        }
    }
}
