/*
 * Pairs an ItemType with a Package flag; as a struct it is copied on assignment.
 */
namespace Mitaro.TreasureHunters.Game
{
    public struct FieldItemData
    {
        public ItemType Type;
        public bool Package;
    }
}
