/*
 * Base for drop generators, which create an item for a given cell and position. While initialized,
 * it listens to the items generator and counts each generated item down against a quota that
 * derived classes set.
 */
using UnityEngine;

public abstract class BaseDropGenerator
{
	public abstract DropGeneratorType DropGeneratorType { get; }
	protected readonly IItemsGenerator _itemsGenerator;
	protected readonly Field _field;
	protected readonly IItemsPool _itemsPool;

	protected int _itemsCountForNextGeneration;

	public abstract BaseItem TryToGenerate(ItemCoords coords, Vector3 position);

	public BaseDropGenerator(IItemsGenerator itemsGenerator, Field field, IItemsPool itemsPool)
	{
		_itemsGenerator = itemsGenerator;
		_field = field;
		_itemsPool = itemsPool;
	}

	public virtual void Initialize(BaseLevelDropData data)
	{
		_itemsGenerator.OnItemGenerated += OnItemGenerated;
	}

	public virtual void Dispose()
	{
		_itemsGenerator.OnItemGenerated -= OnItemGenerated;
	}

	protected virtual void OnItemGenerated(BaseItem item)
	{
		// The count stops at zero, so it never goes negative; for example, 2 becomes 1, then 0,
		// then stays 0.
		if (_itemsCountForNextGeneration == 0)
		{
			return;
		}
		_itemsCountForNextGeneration--;
	}
}
