/*
 * Kinds of drop generator, used to filter IFieldModel.GetAllDropGenerators.
 */
namespace Game
{
    public enum DropGeneratorType
    {
        DownItem,
        Bomb,
        Rune,
        Medallion,
        Spirit,
    }
}
