/*
 * Layered clover item with up to MAX_LEVEL levels, where each lost level reveals one more stone
 * animator. Direct and near damage both start DealDamage, which lowers the level. It then either
 * animates the next stone and a flare, or at zero hides stones and sprite and plays the destroy
 * clip. It publishes CheckTask and ItemDamaged after a short wait. The clover also registers as a
 * substrate blocker.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using Events;
using Events.GameEvents;

public class Clover : BaseItem, IItemProperty, ISubstrateBlocker, ITargetable
{
    private const int MAX_LEVEL = 5;

    private ITargetComponent _targetComponent;

    [SerializeField] private tk2dSpriteAnimator _animator;
    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private tk2dSpriteAnimator _flareAnimator;
    [SerializeField] private List<tk2dSpriteAnimator> _stones = new List<tk2dSpriteAnimator>();

    private CloverData _cloverData;

    #region Constructors

    public override void Damage()
    {
        StartCoroutine(DealDamage());
    }

    public override void DamageAsNear()
    {
        StartCoroutine(DealDamage());
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        _cloverData = data as CloverData;

        for (var i = 0; i < _stones.Count; i++)
        {
            // One stone shows for each level already lost: level 3 activates stones 0 and 1, and
            // level 5 shows none.
            _stones[i].gameObject.SetActive(MAX_LEVEL - _cloverData.Level > i);
        }

        // Only the flare animator hides itself on completion; stones stay visible after their
        // clip.
        _flareAnimator.AnimationCompleted = OnAnimationFinished;
        _sprite.gameObject.SetActive(true);
        _animator.gameObject.SetActive(false);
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
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.SubstrateBlocker, gameObject.GetInterface<ISubstrateBlocker>() }
        };
    }
	
    #endregion

    #region Non-public methods

    private IEnumerator DealDamage()
    {
        _cloverData.Level--;

        if (_cloverData.Level > 0)
        {
            // Picks the stone for the level just lost: 5 dropping to 4 picks stone 0, and 2
            // dropping to 1 picks stone 3.
            var stoneAnimator = _stones[MAX_LEVEL - _cloverData.Level - 1];
            stoneAnimator.gameObject.SetActive(true);

            stoneAnimator.Play("CloverStone");
            // Events are published only after this wait, so listeners learn of the hit 0.4 s later
            // (0.3 s on the final hit).
            yield return new WaitForSeconds(0.4f);

            PlayFlareAnimation();

            EventPublisher.Publish(new CheckTask(this, true));
            EventPublisher.Publish(new ItemDamaged(this, false));
        }
        else
        {
            _stones.ForEach(c => c.gameObject.SetActive(false));
            _sprite.gameObject.SetActive(false);
            _animator.gameObject.SetActive(true);
            _animator.Play("CloverDestroy");
            yield return new WaitForSeconds(0.3f);

            EventPublisher.Publish(new CheckTask(this, true));
            EventPublisher.Publish(new ItemDamaged(this, true, 0.2f));
        }
    }

    private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.gameObject.SetActive(false);
    }

    private void PlayFlareAnimation()
    {
        _flareAnimator.gameObject.SetActive(true);
        _flareAnimator.Play("CloverFlare");
    }

    #endregion
}
