/*
 * Field item that reacts to damage only by reporting it. Both damage paths publish an
 * ItemDamagedEvent without changing any state, and AnimateCatGeneration plays its one Spine
 * animation.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Spine.Unity;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class CatBox : BaseItem
    {
        [SerializeField] private SkeletonAnimation _animator;

        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
        }

        /// <summary>
        /// Spine's SetAnimation takes a track, a clip name and a loop flag, so this plays "Active"
        /// once on track 0 and replaces whatever that track was playing.
        /// </summary>
        public void AnimateCatGeneration()
        {
            _animator.state.SetAnimation(0, "Active", false);
        }
    }
}
