/*
 * Spawns down items from the pool when every condition in CanGenerate holds: the spacing counter
 * is zero, down items on the field are below MaxOnField, quantity remains unless IsInfinity, and
 * TargetInputs allows the coordinate. Initialize must be called with DownItemDropGenerationData
 * before TryToGenerate, because _data is filled through an 'as' cast. Each spawn uses up one
 * Quantity and restarts the spacing counter at Period.
 */
using Game.Field;
namespace Game
{
	using UnityEngine;
	using Field;

	public class DownItemDropGenerator : BaseDropGenerator
	{
		#region Public Fields

		public override DropGeneratorType DropGeneratorType => DropGeneratorType.DownItem;

		#endregion

		#region Private Fields

		private DownItemDropGenerationData _data;

		#endregion

		#region Protected Methods

		public DownItemDropGenerator(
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
			this._data = data as DownItemDropGenerationData;
		}

		public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
		{
			if (!this.CanGenerate(coords.I))
			{
				return null;
			}

			// Quantity drops even when IsInfinity is set; CanGenerate ignores it then.
			this._data.Quantity--;
			this._itemsCountForNextGeneration = this._data.Period;

			var data = new DownItemData(
				this._data.GetRandomizedItem());

			var item = this._itemsPool.GetItemAndSetPosition(ItemType.DownItem, data, coords, position);

			return item;
		}

		#endregion

		#region Private Methods

		private bool CanGenerate(int column)
		{
			var result = true;
			// Any one failing check blocks the spawn; with MaxOnField 2 and two down items already
			// on the field, nothing drops.
			if (this._itemsCountForNextGeneration > 0
				|| this.GetDownItemsCount() >= this._data.MaxOnField
				|| (!this._data.IsInfinity && this._data.Quantity <= 0)
				|| !this._data.TargetInputs[column])
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Counts every cell whose item is a down item, with no further filtering.
		/// </summary>
		private int GetDownItemsCount()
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
						|| cell.Item.ItemType != ItemType.DownItem)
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
