/*
 * Turns field coordinates into world positions for items by reading the cell's transform from the
 * injected Field through the shared Instance.
 */
namespace Match3.Items
{
    using Fields;
    using Scenes.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using UnityEngine;
    using Utils;

    public class ItemsPositions : Singleton<ItemsPositions>
    {
        private readonly Field _field;

        public ItemsPositions(Field field)
        {
            _field = field;
        }

        public static Vector3 GetPosition(Coords coords, ItemId itemId)
        {
            var cell = Instance._field.GetCell(coords);

            // Depth comes from layer priority: a Tile (priority 3) gets z = -40 * 3 = -120, and a
            // StoneEater (8) gets -320. An id missing from Priorities throws KeyNotFoundException.
            var z = ItemsConstants.ITEMS_Z_OFFSET * ItemsConstants.Priorities[itemId];

            return new Vector3(cell.transform.position.x, cell.transform.position.y, z);
        }

        public static Vector3 GetPosition(Coords coords)
        {
            var cell = Instance._field.GetCell(coords);

            var itemsPosition = cell.transform.position;

            // The Vector2 converts to a Vector3 with z = 0, dropping the cell's own depth.
            return new Vector2(itemsPosition.x, itemsPosition.y);
        }
    }
}
