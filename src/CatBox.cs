/*
 * Board item that only reports damage, publishing a non-final ItemDamaged for direct and near hits
 * alike, and plays its Spine Active clip when cat generation is animated.
 */
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using Events;
using Events.GameEvents;

public class CatBox : BaseItem
{
    [SerializeField] private SkeletonAnimation _animator;

    #region Constructors

    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
    }

    public void AnimateCatGeneration()
    {
        // Plays the non-looping Active clip on track 0, replacing whatever that track held.
        _animator.state.SetAnimation(0, "Active", false);
    }

    #endregion
}
