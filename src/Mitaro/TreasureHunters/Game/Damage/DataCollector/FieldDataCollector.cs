/*
 * Counts field events for later queries: destroyed sand items, destroyed dragon parts, and tiles
 * collected by spirits for each colour. It subscribes to three signals in Initialize and
 * unsubscribes in Dispose, so counts change only between those calls. Nothing here resets them.
 * Totals are read from the two public counters and from GetCollectedTilesFromSpirits.
 */
using System.Collections.Generic;
using Zenject;
using Mitaro.TreasureHunters.Game.Damage.Signals;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Mechanics.Signals;
using System;
using Mitaro.TreasureHunters.GPG.Achievements;
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game.Damage.DataCollector
{
    public class FieldDataCollector : IInitializable, IDisposable
    {
        #region Properties.

        private readonly ItemDamagedSignal _itemDamagedSignal;
        private readonly IFieldModel _fieldModel;
        private readonly DragonPartDestroyedSignal _dragonPartDestroyedSignal;
        private readonly SpiritCollectedTileSignal _spiritCollectedTileSignal;

        public int DestroyedSandsCount = 0;
        public int DestroyedDragonElementsCount = 0;

        /// <summary>
        /// Maps a colour to its count; a colour gets an entry only on its first collection.
        /// </summary>
        private Dictionary<ItemColor, int> _collectedTilesFromSpirits = new Dictionary<ItemColor, int>();

        #endregion

        #region Methods.

        public FieldDataCollector(ItemDamagedSignal itemDamagedSignal, IFieldModel fieldModel, DragonPartDestroyedSignal dragonPartDestroyedSignal,
            SpiritCollectedTileSignal spiritCollectedTileSignal)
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
        /// ItemColor.Random means all colours and returns the sum over every entry; two colours
        /// with 3 and 2 give 5. Any other colour that was never collected returns 0 instead of
        /// failing the lookup.
        /// </summary>
        public int GetCollectedTilesFromSpirits(ItemColor color)
        {
            if (color == ItemColor.Random)
            {
                int count = 0;
                foreach(var pair in _collectedTilesFromSpirits)
                {
                    count += pair.Value;
                }

                return count;
            }

            if (!_collectedTilesFromSpirits.ContainsKey(color))
            {
                return 0;
            }

            return _collectedTilesFromSpirits[color];
        }

        /// <summary>
        /// Only sand items that were actually destroyed are counted. Sand that was damaged but
        /// survived, and every other item type, is ignored, and releaseDelay is not read.
        /// </summary>
        private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay)
        {
            switch (item.ItemType)
            {
                case ItemType.Sand:
                    if (isDestroyed)
                    {
                        DestroyedSandsCount += 1;
                    }
                    break;
                default:

                    break;
            }
        }

        private void OnDragonPartDestroyed()
        {
            DestroyedDragonElementsCount += 1;
        }

        private void OnSpiritCollectedTile(ItemColor color)
        {
            // Adding the key first means the increment below always finds an entry.
            if (!_collectedTilesFromSpirits.ContainsKey(color))
            {
                _collectedTilesFromSpirits.Add(color, 0);
            }

            _collectedTilesFromSpirits[color] += 1;
        }

        #endregion
    }
}
