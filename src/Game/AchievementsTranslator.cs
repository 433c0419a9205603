/*
 * Listens for item damage and reports each destroyed item to the achievements handler. Damage that
 * does not destroy the item is ignored. The subscription lasts from Initialize to Dispose.
 */
using Game.Damage.Signals;
using GPG.Achievements;
using Zenject;

namespace Game
{
    public class AchievementsTranslator : IInitializable, System.IDisposable
    {
        private readonly ItemDamagedSignal _itemDamagedSignal;
        private readonly IAchievementsHandler _achievementsHandler;

        public AchievementsTranslator(ItemDamagedSignal itemDamagedSignal, IAchievementsHandler achievementsHandler)
        {
            _itemDamagedSignal = itemDamagedSignal;
            _achievementsHandler = achievementsHandler;
        }

        public void Initialize()
        {
            _itemDamagedSignal.Event += OnItemDamaged;
        }

        public void Dispose()
        {
            _itemDamagedSignal.Event -= OnItemDamaged;
        }

        /// <summary>
        /// Only isDestroyed is checked; releaseRelay is not used here.
        /// </summary>
        private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseRelay)
        {
            if (isDestroyed)
            {
                _achievementsHandler.ItemDestroyed(item);
            }
        }
    }
}
