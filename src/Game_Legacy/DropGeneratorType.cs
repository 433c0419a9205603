/*
 * Six drop generator kinds; IField.GetAllDropGenerators filters by this value.
 */
namespace Game_Legacy
{
    public enum DropGeneratorType
    {
        DownItem,
        Bomb,
        Rune,
        Medallion,
        Spirit,
        Mark,
    }
}
