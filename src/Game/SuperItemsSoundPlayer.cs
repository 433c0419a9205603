/*
 * Plays an explosion sound when a super item is destroyed. It subscribes to ItemDamagedSignal,
 * ignores damage that does not destroy the item, and picks the sound from the item's super type.
 */
using System;
using Game.Damage.Signals;
using Sound;
using Zenject;

namespace Game {
    public class SuperItemsSoundPlayer : IInitializable, IDisposable {

        private readonly ItemDamagedSignal _itemDamagedSignal;
        
        public SuperItemsSoundPlayer(ItemDamagedSignal itemDamagedSignal) {
            _itemDamagedSignal = itemDamagedSignal;
        }
        
        public void Initialize() {
            _itemDamagedSignal.Event += OnItemDamaged;
        }

        public void Dispose() {
            _itemDamagedSignal.Event -= OnItemDamaged;
        }

        private void OnItemDamaged(BaseItem item, bool isDestroyed, float releaseRelay) {
            if (!isDestroyed) {
                return;
            }
            var superObject = item.GetSuperableProperty();
            // Items without a superable property make no sound.
            if (superObject == null) {
                return;
            }
            // Only the two line types and the cross have sounds here; Simple, SuperLong and any
            // other type play nothing.
            switch (superObject.SuperType) {
                case SuperType.LongHorizontal:
                    SoundPlayer.Play(SoundType.BombHorizontalExplosion);
                    break;
                case SuperType.LongVertical:
                    SoundPlayer.Play(SoundType.BombVerticalExplosion);
                    break;
                case SuperType.Cross:
                    SoundPlayer.Play(SoundType.BombCrossingExplosion);
                    break;
            }
        }
    }
}
