/*
 * Represents a bug item that appears with a fade and a flash, counts the hits it takes, and can
 * fly to another cell. It exposes only flare and target capabilities, both taken from components.
 * Each of the three effect animators gets OnAnimationFinished as its completion handler, which
 * hides its object once a clip ends. Collect reports a task check and then asks for the item to be
 * released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Bug : BaseItem,
    IFlareable, IItemProperty, ITargetable
{
    private IFlareComponent _flareComponent;
    private ITargetComponent _targetComponent;

    [SerializeField] private tk2dSpriteAnimator _behindAnimator = null;
    [SerializeField] private tk2dSpriteAnimator _underAnimator = null;
    [SerializeField] private tk2dSpriteAnimator _flashAnimator = null;
    [SerializeField] private tk2dSprite _sprite = null;

    /// <summary>
    /// Both Damage and DamageAsNear add one; Initialize resets the count to zero.
    /// </summary>
    public int ReceivedDamageCount { get; set; }
    public bool IsCollectable { get; set; }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        ReceivedDamageCount = 0;
        IsCollectable = false;

        // The handlers are set before ShowAppearance so that the flash animator hides itself when
        // BugFlash ends.
        _behindAnimator.AnimationCompleted = OnAnimationFinished;
        _underAnimator.AnimationCompleted = OnAnimationFinished;
        _flashAnimator.AnimationCompleted = OnAnimationFinished;

        ShowAppearance();
    }

    /// <summary>
    /// Direct and nearby damage behave alike: both count a hit and publish ItemDamaged with false.
    /// </summary>
    public override void Damage()
    {
        ReceivedDamageCount++;
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public override void DamageAsNear()
    {
        ReceivedDamageCount++;
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public void Collect()
    {
        EventPublisher.Publish(new Events.GameEvents.CheckTask(this, true));
        EventPublisher.Publish(new Events.GameEvents.ReleaseItem(this));
    }

    public void Fly(ItemCoords coords, Action callback)
    {
        StartCoroutine(FlyCoroutine(coords, callback));
    }

    public void Flare()
    {
        _flareComponent.Flare();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _flareComponent = GetComponent<DefaultFlareComponent>();
        _flareComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            {ItemProperty.Flareable, gameObject.GetInterface<IFlareable>()},
            {ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()},
        };
    }

    private void ShowAppearance()
    {
        // Starts fully transparent and fades to opaque over 0.4 seconds while the flash clip
        // plays.
        _sprite.color = new Color(1f, 1f, 1f, 0f);
        DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, 0.4f).SetEase(Ease.InOutCubic);
        _flashAnimator.gameObject.SetActive(true);
        _flashAnimator.Play("BugFlash");
    }

    private IEnumerator FlyCoroutine(ItemCoords coords, Action callback)
    {
        // Over 0.9s the bug scales up to 1.05 in the first 0.15s and moves for the full 0.9s.
        // After a 0.75s wait it scales back to 1 over the last 0.15s, so the shrink ends as the
        // move lands.
        var targetPosition = _positionHelper.GetLocalPosition(coords, ItemType.Bug);
        var duration = 0.9f;

        _transform.DOScale(1.05f, 0.15f);
        _transform.DOLocalMove(targetPosition, duration).SetEase(Ease.InOutCubic);
        _behindAnimator.gameObject.SetActive(true);
        _behindAnimator.Play("BugMoveBehind");
        _underAnimator.gameObject.SetActive(true);
        _underAnimator.Play("BugMoveUnder");
        yield return new WaitForSeconds(duration - 0.15f);

        _transform.DOScale(1f, 0.15f);
        yield return new WaitForSeconds(0.15f);
        // The flare and the callback run only after the full 0.9 seconds, once the bug has reached
        // its target.
        Flare();

        callback.Invoke();
    }

    private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.gameObject.SetActive(false);
    }
}
