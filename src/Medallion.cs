/*
 * A field item drawn as a sprite chosen by its MedallionType. On damage it plays that type's
 * animation and then reports itself to task and damage listeners. Both public Initialize overloads
 * run the base setup and then the private Initialize, which takes the MedallionData and sets the
 * sprite. Moving, selecting, targeting and hints go to components fetched in InitializeComponents,
 * and the same object answers for each ItemProperty.
 */
using Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Medallion : BaseItem, IHintable, IItemProperty, IMixerable, IMovable, ISelectable, ITargetable
{
	#region GraphicsData
	/// <summary>
	/// Inspector-filled mapping from a medallion type to its idle sprite name and its destroy
	/// animation name.
	/// </summary>
	[Serializable]
    private class GraphicsData
    {
        public MedallionType MedallionType;
        public string SpriteName;
        public string AnimationName;
    }
    #endregion

    [SerializeField]
    private tk2dSprite _sprite;
    [SerializeField]
    private tk2dSpriteAnimator _animator;
    [SerializeField]
    private List<GraphicsData> _graphicsData = new List<GraphicsData>();

    private IMoveComponent _moveComponent;
    private ISelectComponent _selectComponent;
    private ITargetComponent _targetComponent;
    private IHintComponent _hintComponent;
    private MedallionData _data;

    /// <summary>
    /// Reads the data passed to Initialize, so it can't be used before then.
    /// </summary>
    public MedallionType MedallionType => _data.MedallionType;

    public Medallion()
    {

    }

    public override void Damage()
	{
		StartCoroutine(Destroy());
	}

    public override void DamageAsNear()
    {
        StartCoroutine(Destroy());
    }

    public override void Initialize(ItemCoords coords, BaseItemData data = null, Transform parent = null, ItemInitializationType initializationType = ItemInitializationType.AtScene)
    {
        base.Initialize(coords, data, parent, initializationType);

        Initialize(data);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent, Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);

        Initialize(data);
    }

    void IMovable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    /// <summary>
    /// Moves from a mixer use the same move component as ordinary moves.
    /// </summary>
    void IMixerable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }

    public void Select(bool value)
    {
        _selectComponent.Select(value);
    }

    public void StartHint()
    {
        _hintComponent.StartHint();
    }

    public void StopHint()
    {
        _hintComponent.StopHint();
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        _selectComponent = GetComponent<DefaultSelectComponent>();
        _selectComponent.Initialize();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _hintComponent = GetComponent<DefaultHintComponent>();

        // Lets other code ask the item for a capability by ItemProperty. Each entry is the
        // interface of that kind found on this game object.
        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            { ItemProperty.Movable, gameObject.GetInterface<IMovable>() },
            { ItemProperty.Selectable, gameObject.GetInterface<ISelectable>() },
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() },
            { ItemProperty.Hintable, gameObject.GetInterface<IHintable>() },
            { ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>() }
        };
    }

    /// <summary>
    /// Hides the sprite and shows the animator before playing the type's animation. It then waits
    /// 0.2 seconds and publishes CheckTask, then ItemDamaged.
    /// </summary>
    private IEnumerator Destroy()
	{
		_sprite.gameObject.SetActive(false);
		_animator.gameObject.SetActive(true);

		_animator.Play(GetGraphicsData(_data.MedallionType).AnimationName);

		yield return new WaitForSeconds(0.2f);
		EventPublisher.Publish(new GameEvents.CheckTask(this, true));
		EventPublisher.Publish(new GameEvents.ItemDamaged(this, true, 0.4f));
	}

	private void Initialize(BaseItemData data)
    {
		_data = data as MedallionData;

		// Undoes the swap made by Destroy, so an item initialized again shows its sprite rather
		// than the animator.
		_sprite.gameObject.SetActive(true);
		_animator.gameObject.SetActive(false);

		_sprite.SetSprite(GetGraphicsData(_data.MedallionType).SpriteName);
	}

	/// <summary>
	/// Returns the first entry for the type, or null when none is configured.
	/// </summary>
	private GraphicsData GetGraphicsData(MedallionType medallionType)
    {
        return _graphicsData.FirstOrDefault(c => c.MedallionType == medallionType);
    }
}
