/*
 * A board item drawn as a tk2d sprite, whose sprite name and Spine animations per CatType come
 * from an inspector table. Initialization casts the data to CatData and picks the sprite. Damage
 * fades the sprite out and publishes damage and task events. Jump and JumpFromBox hide the sprite,
 * show the Spine animator and tween the transform along an arc to the local position of Coords.
 * They then swap back and invoke the stored callback.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using Events;
using Events.GameEvents;

public class Cat : BaseItem, IItemProperty, ITargetable
{
    [SerializeField] private tk2dSprite _sprite;
    [SerializeField] private GraphicsData _graphics;

    private CatData _catData;
    /// <summary>
    /// Set by Jump or JumpFromBox and read only when the coroutine ends, so a second jump started
    /// earlier replaces the callback both coroutines will run.
    /// </summary>
    private Action _callback;

    private ITargetComponent _targetComponent;

    #region Public Properties

    public CatData CatData { get { return _catData; } }

    #endregion

    #region Constructors

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        Initialize(data);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
        Initialize(data);
    }

    public override void Damage()
    {
        // Fades only alpha to 0 over 0.4 s; Initialize restores opaque white, so a reinitialized
        // cat is visible again.
        DOTween
            .ToAlpha(() => _sprite.color, x => _sprite.color = x, 0.0f, 0.4f)
            .SetEase(Ease.InOutCubic);
        SoundController.Play(SoundType.CatCollect);
        // Passes true, as Chain, Chest and Clover do on their final hit, while DamageAsNear passes
        // false and leaves the cat unfaded.
        EventPublisher.Publish(new ItemDamaged(this, true, 0.5f));
        EventPublisher.Publish(new CheckTask(this, true));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public void Jump(ItemCoords coords, Action callback)
    {
        // Coords is updated before the coroutine starts because JumpCoroutine reads it to find the
        // landing position.
        Coords = coords;
        _callback = callback;
        StartCoroutine(JumpCoroutine());
    }

    public void JumpFromBox(Action callback)
    {
        _callback = callback;
        // Unlike Jump, Coords is not changed: the cat animates to wherever its current Coords
        // places it.
        StartCoroutine(JumpFromBoxCoroutine());
    }

    #endregion

    #region Publish Methods

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        // A DefaultTargetComponent must be on the same game object; it is initialized before the
        // property map is built.
        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }

    private IEnumerator JumpCoroutine()
    {
        SoundController.Play(SoundType.CatJump);

        //Setup graphics
        _sprite.gameObject.SetActive(false);
        var data = _graphics.GetData(_catData.CatType);
        data.Animator.gameObject.SetActive(true);
        data.Animator.state.SetAnimation(0, data.JumpAnimationName, false);

        Vector3 targetPosition = _positionHelper.GetLocalPosition(Coords, ItemType);

        float midPointX = (_transform.localPosition.x + targetPosition.x) / 2.0f;
        // The arc peaks halfway across and 23 units above the higher end: from (0,0) to (40,-10)
        // the midpoint is (20,23).
        float midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 23.0f;
        Vector3 midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

        // The path starts after 0.35 s and lasts 0.65 s, landing at 1.0 s, so the wait below ends
        // 0.25 s after the cat lands.
        _transform
            .DOLocalPath(new[] { midPoint, targetPosition }, 0.65f, PathType.CatmullRom,
                    PathMode.TopDown2D, 10, null)
            .SetDelay(0.35f);
        yield return new WaitForSeconds(1.25f);

        //Cat jump done, switching animations
        data.Animator.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);

        _callback();
    }

    private IEnumerator JumpFromBoxCoroutine()
    {
        SoundController.Play(SoundType.CatAppear);

        //Setup graphics
        _sprite.gameObject.SetActive(false);
        var data = _graphics.GetData(_catData.CatType);
        data.Animator.gameObject.SetActive(true);
        data.Animator.state.SetAnimation(0, data.JumpFromBoxAnimationName, false);

        Vector3 targetPosition = _positionHelper.GetLocalPosition(Coords, ItemType);

        float midPointX = (_transform.localPosition.x + targetPosition.x) / 2.0f;
        float midPointY = Mathf.Max(_transform.localPosition.y, targetPosition.y) + 23.0f;
        Vector3 midPoint = new Vector3(midPointX, midPointY, targetPosition.z);

        // Starts after 0.05 s and lasts 0.55 s, landing at 0.6 s, which is 0.4 s before the wait
        // ends.
        _transform
            .DOLocalPath(new[] { midPoint, targetPosition }, 0.55f, PathType.CatmullRom,
                         PathMode.TopDown2D, 10, null)
            .SetDelay(0.05f);
        yield return new WaitForSeconds(1.0f);

        //Cat jump done, switching animations
        data.Animator.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);

        // The callback is called directly, so callers must pass a non-null one.
        _callback.Invoke();
    }

    #endregion

    #region Non-public Methods

    private void Initialize(BaseItemData data)
    {
        // data must be a CatData: the as-cast gives null otherwise, and the lookup below then
        // throws.
        _catData = data as CatData;

        var graphicsData = _graphics.GetData(_catData.CatType);
        _sprite.SetSprite(graphicsData.SpriteName);
        _sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    #endregion

    #region Inner data classes

    [Serializable]
    private class GraphicsData
    {
        public string DestroyAnimationName;

        public List<GraphicsDataForType> GraphicsForTypes = new List<GraphicsDataForType>();

        /// <summary>
        /// Returns the first entry of the matching type, or null when there is none; callers
        /// dereference it, so every CatType used needs an entry.
        /// </summary>
        public GraphicsDataForType GetData(CatType snakeType)
        {
            return GraphicsForTypes.FirstOrDefault(c => c.SnakeType == snakeType);
        }

        [Serializable]
        public class GraphicsDataForType
        {
            public CatType SnakeType;
            public string SpriteName;

            public SkeletonAnimation Animator;
            public string JumpAnimationName;
            public string JumpFromBoxAnimationName;
        }
    }

    #endregion
}
