/*
 * Holds two enums: three clear-field purchase outcomes and six clear-field types, numbered 0
 * upward in order.
 */
namespace Windows_Legacy.ClearField
{
    public enum ClearFieldResult
    {
        UserBoughtClearField,
        UserCancelledPurchase,
        None
    }

    public enum ClearFieldType
    {
        Bombs,
        Cats,
        Owls,
        Sands,
        Dragon,
        Liana
    }
}
