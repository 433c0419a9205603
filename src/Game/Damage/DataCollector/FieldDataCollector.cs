/*
 * Counts field events during play: destroyed sand items, destroyed dragon parts and tiles
 * collected by spirits per color. Counting only happens between Initialize, which subscribes to
 * the three signals, and Dispose, which unsubscribes. The public counters are read directly and
 * the per-color tally through GetCollectedTilesFromSpirits.
 */
using System;
using System.Collections.Generic;
using Game.Damage.Signals;
using Game.Field;
using Game.Mechanics.Signals;
using Zenject;

namespace Game.Damage.DataCollector
{
	public class FieldDataCollector : IInitializable, IDisposable
	{
		private readonly ItemDamagedSignal _itemDamagedSignal;
		private readonly IFieldModel _fieldModel;
		private readonly DragonPartDestroyedSignal _dragonPartDestroyedSignal;
		private readonly SpiritCollectedTileSignal _spiritCollectedTileSignal;

		public int DestroyedSandsCount;
		public int DestroyedDragonElementsCount;

		/// <summary>
		/// Colors appear only after their first collected tile, so a missing key means zero.
		/// </summary>
		private Dictionary<ItemColor, int> _collectedTilesFromSpirits = new Dictionary<ItemColor, int>();

		public FieldDataCollector(ItemDamagedSignal itemDamagedSignal, IFieldModel fieldModel, DragonPartDestroyedSignal dragonPartDestroyedSignal, SpiritCollectedTileSignal spiritCollectedTileSignal)
		{
			_itemDamagedSignal = itemDamagedSignal;
			_fieldModel = fieldModel;
			_dragonPartDestroyedSignal = dragonPartDestroyedSignal;
			_spiritCollectedTileSignal = spiritCollectedTileSignal;
		}

		public void Initialize()
		{
			_itemDamagedSignal.Event += OnItemDamaged;
			_dragonPartDestroyedSignal.Event += OnDragonPartDestroyed;
			_spiritCollectedTileSignal.Event += OnSpiritCollectedTile;
		}

		public void Dispose()
		{
			_itemDamagedSignal.Event -= OnItemDamaged;
			_dragonPartDestroyedSignal.Event -= OnDragonPartDestroyed;
			_spiritCollectedTileSignal.Event -= OnSpiritCollectedTile;
		}
		
		/// <summary>
		/// ItemColor.None asks for the total over all colors: with one color counted 3 times and
		/// another 2, None returns 5, while a color never collected returns 0.
		/// </summary>
		public int GetCollectedTilesFromSpirits(ItemColor color)
		{
			if (color == ItemColor.None)
			{
				int sum = 0;
				foreach (var counter in _collectedTilesFromSpirits)
				{
					sum += counter.Value;
				}
				return sum;
			}

			if (!_collectedTilesFromSpirits.ContainsKey(color))
			{
				return 0;
			}

			return _collectedTilesFromSpirits[color];
		}

		private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay)
		{
			switch (item.ItemType)
			{
				// Only sand that the damage actually destroyed is counted; damage that leaves it
				// in place is ignored.
				case ItemType.Sand:
					if (isDestroyed)
					{
						++DestroyedSandsCount;
					}
					break;
			}
		}

		private void OnDragonPartDestroyed()
		{
			++DestroyedDragonElementsCount;
		}

		private void OnSpiritCollectedTile(ItemColor color)
		{
			if (!_collectedTilesFromSpirits.ContainsKey(color))
			{
				_collectedTilesFromSpirits.Add(color, 0);
			}

			++_collectedTilesFromSpirits[color];
		}
	}
}
