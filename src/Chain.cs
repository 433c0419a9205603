/*
 * Chained item with one or two chain layers, counted by ChainData.Level. Each Damage breaks the
 * outermost remaining layer: it plays that layer's Chain clip, publishes ItemDamaged and lowers
 * the level. The clip's completion handler then hides the broken layer. Near damage only publishes
 * an event.
 */
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using Events;
using Events.GameEvents;

public class Chain : BaseItem, IItemProperty, ITargetable
{
    [SerializeField] private tk2dSpriteAnimator _firstChain;
    [SerializeField] private tk2dSpriteAnimator _secondChain;

    private ITargetComponent _targetComponent;
    private ChainData _data;

    #region Constructors

    public override void Damage()
    {
        // Level 2 breaks the second chain and reports a non-final hit; level 1 breaks the first
        // and reports true with 0.5. Any other level plays nothing but is still decremented.
        switch (_data.Level)
        {
            case 2:
                _secondChain.Play("Chain");
                SoundController.Play(SoundType.ChainLevel1);
                EventPublisher.Publish(new ItemDamaged(this, false));
                break;
            case 1:
                _firstChain.Play("Chain");
                SoundController.Play(SoundType.ChainLevel0);
                EventPublisher.Publish(new ItemDamaged(this, true, 0.5f));
                break;
        }
        _data.Level--;
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        _data = data as ChainData;

        // Level 1 shows only the first chain; level 0 shows none.
        _firstChain.gameObject.SetActive(_data.Level >= 1);
        _secondChain.gameObject.SetActive(_data.Level >= 2);

        // Both animators share one handler, which hides whichever animator finished its clip.
        _firstChain.AnimationCompleted = OnAnimationFinished;
        _secondChain.AnimationCompleted = OnAnimationFinished;
    }

    #endregion

    #region Publish Methods

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();
        
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }

    #endregion

    #region Non-public methods

    private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.gameObject.SetActive(false);
    }

    #endregion
}
