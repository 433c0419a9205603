/*
 * Plays a bomb explosion sound when a destroyed item was a horizontal, vertical or cross super
 * item, with one sound per type. Damage that doesn't destroy, items without a superable property,
 * and other super types such as SuperLong play nothing.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using JetBrains.Annotations;

namespace Mitaro.TreasureHunters.Game.Field.EventHandlers
{
    [UsedImplicitly]
    public class PlaySoundForSuperItemDestroy : IEventHandler<ItemDamagedEvent>
    {
        public void Handle(ItemDamagedEvent eventMessage)
        {
            if(!eventMessage.IsDestroyed) return;

            var superable = eventMessage.Item.GetSuperableProperty();

            if (superable == null) return;

            switch (superable.SuperType)
            {
                case SuperType.LongHorizontal: 
                    SoundController.Play(SoundType.BombHorizontalExplosion);
                    break;
                case SuperType.LongVertical: 
                    SoundController.Play(SoundType.BombVerticalExplosion);
                    break;
                case SuperType.Cross: 
                    SoundController.Play(SoundType.BombCrossingExplosion);
                    break;
            }
        }
    }
}
