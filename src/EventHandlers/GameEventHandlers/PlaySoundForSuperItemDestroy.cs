/*
 * Plays an explosion sound when a super item is destroyed; damage that doesn't destroy the item,
 * and items with no superable property, are ignored. The sound is chosen by super type: long
 * horizontal, long vertical and cross each have their own sound, and any other type, such as None
 * or SuperLong, plays nothing.
 */
using JetBrains.Annotations;

namespace EventHandlers.GameEventHandlers
{
    public class PlaySoundForSuperItemDestroy : IEventHandler<Events.GameEvents.ItemDamaged>
    {
        public void Handle(Events.GameEvents.ItemDamaged eventMessage)
        {
            if(!eventMessage.IsDestroyed)
            {
                return;
            }

            var superableItem = eventMessage.Item.GetSuperableProperty();
            if(superableItem == null)
            {
                return;
            }

            switch (superableItem.SuperType)
            {
                case SuperType.LongHorizontal:
                    SoundController.Play(SoundType.TileHorizontalExplosion);
                    break;
                case SuperType.LongVertical:
                    SoundController.Play(SoundType.TileVerticalExplosion);
                    break;
                case SuperType.Cross:
                    SoundController.Play(SoundType.TileCrossExplosion);
                    break;
            }
        }
    }
}
