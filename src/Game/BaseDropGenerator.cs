/*
 * Abstract base for generators that may spawn a special item at given field coordinates and
 * position; subclasses implement TryToGenerate and fill the spacing counter. Initialize subscribes
 * to the items generator's OnItemGenerated event and Dispose unsubscribes, so the two calls must
 * be paired. Each reported item counts down _itemsCountForNextGeneration.
 */
namespace Game
{
	using UnityEngine;

	public abstract class BaseDropGenerator
	{
		#region Public Fields

		public abstract DropGeneratorType DropGeneratorType { get; }

		#endregion

		#region Protected Fields

		protected readonly IItemsGenerator _itemsGenerator;
		protected readonly Field.IFieldModel _fieldModel;
		protected readonly IItemsPool _itemsPool;

		/// <summary>
		/// Number of further OnItemGenerated reports needed before a subclass may spawn again;
		/// subclasses set it to their Period after each spawn.
		/// </summary>
		protected int _itemsCountForNextGeneration;

		#endregion

		#region Public Methods

		public BaseDropGenerator(
			IItemsGenerator itemsGenerator,
			Field.IFieldModel fieldModel,
			IItemsPool itemsPool)
		{
			this._itemsGenerator = itemsGenerator;
			this._fieldModel = fieldModel;
			this._itemsPool = itemsPool;
		}

		public abstract BaseItem TryToGenerate(ItemCoords coords, Vector3 position);

		public virtual void Initialize(BaseLevelDropData data)
		{
			this._itemsGenerator.OnItemGenerated += this.OnItemGenerated;
		}

		public virtual void Dispose()
		{
			this._itemsGenerator.OnItemGenerated -= this.OnItemGenerated;
		}

		#endregion

		#region Protected Methods

		protected virtual void OnItemGenerated(BaseItem item)
		{
			// At zero the counter stays put, so it never goes negative however many items are
			// reported.
			if (this._itemsCountForNextGeneration == 0)
			{
				return;
			}

			this._itemsCountForNextGeneration--;
		}

		#endregion
	}
}
