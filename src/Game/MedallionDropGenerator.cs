/*
 * Spawns medallions from the pool when every condition in CanGenerate holds: the spacing counter
 * is zero, medallions on the field are below MaxOnField, quantity remains unless IsInfinity, and
 * TargetInputs allows the coordinate. Initialize must be called with MedallionDropGenerationData
 * before TryToGenerate, because _data is filled through an 'as' cast. Each spawn uses up one
 * Quantity and restarts the spacing counter at Period.
 */
using Game.Field;
namespace Game
{
	using UnityEngine;
	using Field;

	public class MedallionDropGenerator : BaseDropGenerator
	{
		#region Public Fields

		public override DropGeneratorType DropGeneratorType => DropGeneratorType.Medallion;

		#endregion

		#region Private Fields

		private MedallionDropGenerationData _data;

		#endregion

		#region Protected Methods

		public MedallionDropGenerator(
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
			this._data = data as MedallionDropGenerationData;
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

			var data = new MedallionData(
				this._data.GetRandomizedItem());

			var item = this._itemsPool.GetItemAndSetPosition(ItemType.Medallion, data, coords, position);

			return item;
		}

		#endregion

		#region Private Methods

		private bool CanGenerate(int column)
		{
			var result = true;
			// Any one failing check blocks the spawn; with Quantity 0 and IsInfinity false, no
			// medallion drops.
			if (this._itemsCountForNextGeneration > 0
				|| this.GetMedallionsCount() >= this._data.MaxOnField
				|| (!this._data.IsInfinity && this._data.Quantity <= 0)
				|| !this._data.TargetInputs[column])
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Counts every cell whose item is a medallion, with no further filtering.
		/// </summary>
		private int GetMedallionsCount()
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
						|| cell.Item.ItemType != ItemType.Medallion)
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
