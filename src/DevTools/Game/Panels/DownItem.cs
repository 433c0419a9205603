/*
 * Palette item carrying the DownItemType used when placing down items.
 */
namespace DevTools.Game.Panels
{
    public class DownItem : Item
    {
        public DownItemType DownItemType;
    }
}
