/*
 * Counts field events for level statistics from three signals. Sand items destroyed come from the
 * item-damaged signal, dragon parts from their signal, and spirit-collected tiles from theirs,
 * kept per colour. Initialize subscribes the handlers and Dispose removes them. Zenject calls both
 * through IInitializable and IDisposable, and nothing is counted before Initialize runs. The two
 * public counters are plain fields that only the handlers increment.
 */
using System;
using System.Collections.Generic;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using Game_Legacy.Mechanics.Signals;
using Scenes.Match3.Items;
using Utils;
using Zenject;

namespace Game_Legacy.Damage.DataCollector
{
    public class FieldDataCollector : IInitializable, IDisposable
    {
        private ItemDamagedSignal _itemDamagedSignal;
        private readonly IField _field;
        private DragonPartDestroyedSignal _dragonPartDestroyedSignal;
        private SpiritCollectedTileSignal _spiritCollectedTileSignal;
        
        /// <summary>
        /// Keys appear only once a tile of that colour has been collected, so absent colours mean
        /// zero.
        /// </summary>
        private Dictionary<ItemColor, int> _collectedTilesFromSpirits = new Dictionary<ItemColor, int>();

        public int DestroyedSandsCount;
        public int DestroyedDragonElementsCount;
        
        public FieldDataCollector(
            ItemDamagedSignal itemDamagedSignal, 
            IField field,
            DragonPartDestroyedSignal dragonPartDestroyedSignal,
            SpiritCollectedTileSignal spiritCollectedTileSignal)
        {
            _itemDamagedSignal = itemDamagedSignal;
            _field = field;
            _dragonPartDestroyedSignal = dragonPartDestroyedSignal;
            _spiritCollectedTileSignal = spiritCollectedTileSignal;
        }
        
        public void Initialize()
        {
            _itemDamagedSignal += OnItemDamaged;
            _dragonPartDestroyedSignal += OnDragonPartDestroyed;
            _spiritCollectedTileSignal += OnSpiritCollectedTile;
        }

        public void Dispose()
        {
            _itemDamagedSignal -= OnItemDamaged;
            _dragonPartDestroyedSignal -= OnDragonPartDestroyed;
            _spiritCollectedTileSignal -= OnSpiritCollectedTile;
        }

        /// <summary>
        /// ItemColor.None means all colours. With colour A at 2 and colour B at 3, None returns 5,
        /// A returns 2, and a colour never collected returns 0.
        /// </summary>
        public int GetCollectedTilesFromSpirits(ItemColor color)
        {
            if (color == ItemColor.None)
            {
                var result = 0;
                foreach (var data in _collectedTilesFromSpirits)
                {
                    result += data.Value;
                }

                return result;
            }

            if (!_collectedTilesFromSpirits.ContainsKey(color))
            {
                return 0;
            }
            
            return _collectedTilesFromSpirits[color];
        }

        /// <summary>
        /// Only sand items that were actually destroyed are counted. Damage that leaves the item
        /// alive, and every other item id, is ignored. This handler doesn't use releaseDelay.
        /// </summary>
        private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay)
        {
            switch (item.ItemId)
            {
                case ItemId.Sand:
                    if (isDestroyed)
                    {
                        DestroyedSandsCount++;
                    }
                    break;
            }
        }

        private void OnDragonPartDestroyed()
        {
            DestroyedDragonElementsCount++;
        }

        private void OnSpiritCollectedTile(ItemColor color)
        {
            // Seeds a zero entry so the increment below has a key to update.
            if (!_collectedTilesFromSpirits.ContainsKey(color))
            {
                _collectedTilesFromSpirits.Add(color, 0);
            }

            _collectedTilesFromSpirits[color]++;
        }
    }
}
