/*
 * Generates rune items during drops: when the base generator allows a rune in the requested
 * column, it updates the base bookkeeping, creates the rune on the field as the cell's main item
 * and places it at the given world position.
 */
using Match3.Fields;
using Match3.Items.DropGenerators.Base;
using Match3.ItemsGenerating.Signals;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Moves.Signals;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;

namespace Match3.Items.DropGenerators.Runes {
    public class RunesDropGenerator : DropGenerator {
        #region Private variables

        private DropModel _data;

        #endregion

        #region Ctor

        public RunesDropGenerator(Field field, ItemHasBeenGenerated itemHasBeenGenerated,
            TasksModel tasksModel, MoveHasBeenUsed moveHasBeenUsed, MovesModel movesModel) :
            base(field, itemHasBeenGenerated,tasksModel, moveHasBeenUsed, movesModel) {
        }
        #endregion

        #region DropGenerator

        public override DropGeneratorId DropGeneratorId => DropGeneratorId.Rune;
        protected override ItemId ItemId => ItemId.Rune;

        /// <summary>
        /// Returns null when the base rules refuse a rune for this column, so callers must handle a
        /// missing item; otherwise the returned item already sits in the cell at coords.
        /// </summary>
        public override IItem TryToGenerate(Coords coords, Vector3 position) {
            if (!CanGenerate(coords.Column, ItemId.Rune)) return null;

            // Base bookkeeping is updated only on the path where generation was allowed, before
            // the item exists.
            UpdateTemporaryDataWhenItemGenerated();

            var model = new Models.Seasons.Levels.Rows.Cells.Items.ItemModel(ItemId.Rune);
            var item = _field.CreateItem(ItemId.Rune).PutInCellAsMain(coords);
            // The model carries only the rune id; coords and position come from the caller.
            item.SetupWithPosition(model, coords, position);

            return item;
        }

        #endregion

        #region Generator

        /// <summary>
        /// Base initialization runs first, then the drop data is kept on this instance.
        /// </summary>
        public override void Initialize(DropModel data) {
            base.Initialize(data);
            _data = data;
        }
        #endregion
    }
}
