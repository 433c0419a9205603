/*
 * Board item that takes three hits and shares a controller with the other totems. Any damage,
 * direct or nearby, publishes ItemDamaged. While levels remain, each hit lowers the level by one,
 * plays that level's block animation and notifies the controller; at level zero further damage
 * only publishes the event. The overload taking a totem type and controller registers the totem
 * and sets its image; damage above level zero uses that controller.
 */
using System.Collections.Generic;
using System.Linq;
using Events.GameEvents;
using UnityEngine;

public class Totem : BaseItem, ITargetable
{
    [SerializeField] private tk2dSprite _imageSprite;
    [SerializeField] private Spine.Unity.SkeletonAnimation _animator;
    private ITargetComponent _targetComponent;
    private TotemType _totemType;
    private TotemController _controller;

    [SerializeField] private List<TotemImageData> _imagesData = new List<TotemImageData>();
    [SerializeField] private List<BlockAnimationData> _blockImagesData = new List<BlockAnimationData>();

    /// <summary>
    /// Starts at 3, so three hits bring it to 0; the controller treats a totem at 0 as destroyed.
    /// </summary>
    private int _level = 3;
    public int Level { get { return _level; } }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
    {
        // Only base setup happens here; the type and controller come from the other Initialize
        // overload.
        base.Initialize(coords, data, parent, initializationType);
    }
    
    public override void Damage()
    {
        DealDamage();
    }

    public override void DamageAsNear()
    {
        DealDamage();
    }

    public void Initialize(TotemType totemType, TotemController controller)
    {
        _totemType = totemType;
        _controller = controller;
        // Registration must come before any damage, since the controller checks only totems it
        // holds.
        _controller.AddTotem(this);

        _imageSprite.SetSprite(GetImageName(totemType));
    }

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

    private void DealDamage()
    {
        EventPublisher.Publish(new ItemDamaged(this));

        // At level zero the level does not go negative, and the controller is not notified again.
        if (_level == 0) return;

        _level--;
        _animator.gameObject.SetActive(true);
        // Plays once on track 0, chosen by the already lowered level, so the first hit plays level
        // 2's animation.
        _animator.state.SetAnimation(0, GetBlockAnimationName(_level), false);
        // Called after the decrement so the controller sees the new level when it checks whether
        // all totems are down.
        _controller.TotemDamaged();
    }

    private string GetImageName(TotemType totemType)
    {
        return _imagesData.FirstOrDefault(c => c.TotemType == totemType).SpriteName;
    }
    
    private string GetBlockAnimationName(int level)
    {
        // A level missing from the table makes FirstOrDefault return null, and reading
        // AnimationName throws.
        return _blockImagesData.FirstOrDefault(c => c.Level == level).AnimationName;
    }

    [System.Serializable]
    private class TotemImageData
    {
        public TotemType TotemType;
        public string SpriteName;
    }

    [System.Serializable]
    private class BlockAnimationData
    {
        public int Level;
        public string AnimationName;
    }
}
