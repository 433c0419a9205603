/*
 * Pool that hands out BaseItem instances by id, model and coordinates and takes them back through
 * ReleaseItem. One getter takes an ItemInitializationType, the other an explicit Vector3 position;
 * AppearNewItems is a settable flag.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;

namespace Game_Legacy
{
    public interface IItemsPool
    {
        BaseItem GetItem(ItemId itemId, ItemModel itemModel, Coords coords, ItemInitializationType initializationType);
        BaseItem GetItemAndSetPosition(ItemId itemId, ItemModel itemModel, Coords coords, Vector3 position);
        bool AppearNewItems { get; set; }
        void ReleaseItem(BaseItem item);
    }
}
