/*
 * CatBox is a board item that raises the damage signal with false for both hit kinds and can play
 * its one-shot Active clip when a cat is generated.
 */
using Spine.Unity;
using UnityEngine;

namespace Game
{
    public class CatBox : BaseItem
    {
        [SerializeField] private SkeletonAnimation _animator;

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
        }

        public void AnimateCatGeneration()
        {
            // Plays the Spine clip named Active once on track 0, with no loop.
            _animator.state.SetAnimation(0, "Active", false);
        }
    }
}
