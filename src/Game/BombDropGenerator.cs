/*
 * Spawns bombs from the pool when every condition in CanGenerate holds: the spacing counter is
 * zero, simple bombs on the field are below MaxOnField, quantity remains unless IsInfinity, and
 * TargetInputs allows the coordinate. Initialize must be called with BombDropGenerationData before
 * TryToGenerate, because _data is filled through an 'as' cast. Each spawn uses up one Quantity and
 * restarts the spacing counter at Period.
 */
using Game.Field;
namespace Game
{
	using UnityEngine;
	using Field;

	public class BombDropGenerator : BaseDropGenerator
	{
		#region Public Fields

		public override DropGeneratorType DropGeneratorType => DropGeneratorType.Bomb;

		#endregion

		#region Private Fields

		private BombDropGenerationData _data;

		#endregion

		#region Protected Methods

		public BombDropGenerator(
			IItemsGenerator itemsGenerator,
			IFieldModel fieldModel,
			IItemsPool itemsPool)
			: base(
				itemsGenerator,
				fieldModel,
				itemsPool)
		{
		}

		public override void Initialize(BaseLevelDropData data)
		{
			base.Initialize(data);
			// Any other data type yields null here.
			this._data = data as BombDropGenerationData;
		}

		public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
		{
			if (!this.CanGenerate(coords.I))
			{
				return null;
			}

			// Quantity is decremented even when IsInfinity is set; CanGenerate ignores Quantity in
			// that case.
			this._data.Quantity--;
			this._itemsCountForNextGeneration = this._data.Period;

			// The bomb gets a color drawn from the level data and the configured move count.
			var data = new BombData(
				this._data.GetRandomizedColor(),
				this._data.BombMoves);

			var item = this._itemsPool.GetItemAndSetPosition(ItemType.Bomb, data, coords, position);

			return item;
		}

		#endregion

		#region Private Methods

		private bool CanGenerate(int column)
		{
			var result = true;
			// Any one failing check blocks the spawn. Example: Period 3 sets the counter to 3, and
			// three OnItemGenerated reports bring it back to zero before the next bomb can drop.
			if (this._itemsCountForNextGeneration > 0
				|| this.GetBombsCount() >= this._data.MaxOnField
				|| (!this._data.IsInfinity && this._data.Quantity <= 0)
				|| !this._data.TargetInputs[column])
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Scans every cell and counts only bombs whose super type is Simple, so upgraded bombs do
		/// not count toward MaxOnField.
		/// </summary>
		private int GetBombsCount()
		{
			var count = 0;

			Cell cell;
			var cells = this._fieldModel.Cells;
			var rows = cells.GetLength(0);
			var columns = cells.GetLength(1);

			for (var i = 0; i < rows; i++)
			{
				for (var j = 0; j < columns; j++)
				{
					cell = cells[i, j];

					if (cell.Item == null
						|| cell.Item.ItemType != ItemType.Bomb)
					{
						continue;
					}

					if (cell.Item.GetSuperableProperty().SuperType != SuperType.Simple)
					{
						continue;
					}

					count++;
				}
			}

			return count;
		}

		#endregion
	}
}
