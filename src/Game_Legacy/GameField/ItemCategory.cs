/*
 * Three item layers in a cell: main, blocker, substrate; IField.GetAllItems takes one.
 */
namespace Game_Legacy.GameField
{
    public enum ItemCategory
    {
        Main,
        Blocker,
        Substrate
    }
}
