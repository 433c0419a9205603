/*
 * Multi-level chest whose ChestData level selects a tk2d clip from an inspector table. Direct and
 * near damage both lower the level by one, play the damage sound, refresh the clip and publish
 * ItemDamaged. The event carries true and 0.6 once the level reaches zero or below.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using Events;
using Events.GameEvents;

public class Chest : BaseItem, IItemProperty, ITargetable
{
    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private tk2dSpriteAnimator _animator;

    [SerializeField] private List<AnimationData> _animationsData;

    [SerializeField] private tk2dSpriteCollectionData _collectionData;

    private ITargetComponent _targetComponent;
    private ChestData _chestData;

    #region Constructors

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        _chestData = data as ChestData;
        RefreshGraphics();
    }

    public override void Damage()
    {
        DecreaseLevel();
    }

    public override void DamageAsNear()
    {
        DecreaseLevel();
    }

    private void DecreaseLevel()
    {
        _chestData.Level--;

        PlayDamageSound();
        RefreshGraphics();

        // For example, level 3 drops to 2 and reports a non-final hit; level 1 drops to 0 and
        // reports the final one.
        if (_chestData.Level > 0)
        {
            EventPublisher.Publish(new ItemDamaged(this, false));
        }
        else
        {
            EventPublisher.Publish(new ItemDamaged(this, true, 0.6f));
        }
    }

    private void PlayDamageSound()
    {
        SoundController.Play(SoundType.ChestLevel2);
    }

    private void RefreshGraphics()
    {
        // FirstOrDefault gives null when no entry matches, and .AnimationName then throws, so the
        // table needs an entry for every level reached, including 0.
        var animationName = _animationsData.FirstOrDefault(c => c.Level == _chestData.Level).AnimationName;
        _animator.Play(animationName);

        // Level 3 leaves the clip paused, levels 0 to 2 let it run, and other levels only call
        // Play.
        switch (_chestData.Level)
        {
            case 0:
            case 1:
            case 2:
                _animator.Resume();
                break;
            case 3:
                _animator.Pause();
                break;
        }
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

    #region Inner data classes
	
    [Serializable]
    private class AnimationData
    {
        public int Level;

        public string AnimationName;
        public string SpriteName;
    }

    #endregion
}
