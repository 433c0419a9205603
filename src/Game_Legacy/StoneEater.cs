/*
 * Stone eater cell of a multi-cell group. Every cell reports hits as plain false, zero signals.
 * Only the cell at the model's GroupParentCoords parses the Data entry into a StoneEaterModel.
 * That cell then passes its task keys, with itself, to StoneEaterController.
 */
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Game_Legacy
{
    public class StoneEater : BaseItem
    {
        #region Injectable variables
        [Inject]
        private readonly StoneEaterController _stoneEaterController;
        #endregion

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            // Each cell compares its own coords with this, so exactly the parent cell sends tasks
            // and the other cells skip that step.
            Coords groupParentCoords = itemModel["GroupParentCoords"].ToCoords();

            if (coords == groupParentCoords)
            {
                //It is a group parent, so we must set tasks for it
                Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters.StoneEaterModel itemData = new Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters.StoneEaterModel(new JsonObject.JSON(itemModel["Data"]));

                List<string> tasksKeys = itemData.Tasks;
                // A new list is passed, so the controller can change its copy without altering
                // itemData.Tasks.
                _stoneEaterController.SetTasks(new List<string>(tasksKeys), this);
            }
        }
    }
}
