/*
 * Plays an explosion sound when a super item is destroyed. It subscribes to ItemDamagedSignal in
 * Initialize and unsubscribes in Dispose. Damage that doesn't destroy, items with no superable
 * property and super ids other than LongHorizontal, LongVertical and Cross play nothing.
 */
using System;
using Game_Legacy.Damage.Signals;
using Scenes.Match3.Gameplay.EventMessages;
using Sounds;
using Zenject;
using Scenes.Match3.Items.Components.Supers;

namespace Game_Legacy
{
    public class SuperItemsSoundPlayer : IInitializable, IDisposable
    {
        private ItemDamagedSignal _itemDamagedSignal;

        public SuperItemsSoundPlayer(ItemDamagedSignal itemDamagedSignal)
        {
            _itemDamagedSignal = itemDamagedSignal;
        }
        
        public void Initialize()
        {
            _itemDamagedSignal += OnItemDamaged;
        }

        public void Dispose()
        {
            _itemDamagedSignal -= OnItemDamaged;
        }

        private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseRelay)
        {
            if (!isDestroyed)
            {
                return;
            }

            var superItem = item.GetSuperableProperty();

            // A null property means the item has no super behaviour, so there is no sound to
            // choose.
            if (superItem == null)
            {
                return;
            }
            
            switch (superItem.SuperId)
            {
                case SuperId.LongHorizontal:
                    SoundsPlayer.Play(SoundId.LongHorizontalExplosion);
                    break;
                case SuperId.LongVertical:
                    SoundsPlayer.Play(SoundId.LongVerticalExplosion);
                    break;
                case SuperId.Cross:
                    SoundsPlayer.Play(SoundId.CrossExplosion);
                    break;
            }
        }
    }
}
