/*
 * A task target item with three hit levels that reports to a shared TotemController.
 * Initialize(TotemType, controller) registers the totem and sets its image. Each Damage or
 * DamageAsNear fires the damaged signal. While the level is above zero, the hit also lowers the
 * level, plays the block animation for the new level and tells the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using Sound;
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;

namespace Game
{
    /// <summary>
    /// Objects for task. 
    /// </summary>
    public class Totem : BaseItem, ITargetable
    {
        /// <summary>
        /// Starting level; three hits take a totem from 3 through 2 and 1 to 0.
        /// </summary>
        public const int MAX_LEVEL = 3;

        [Serializable]
        private class TotemImageData
        {
            public TotemType TotemType;
            public string SpriteName;
        }

        [Serializable]
        private class BlockAnimationData
        {
            public int Level;
            public string AnimationName;
        }

        [SerializeField] private tk2dSprite _imageSprite;
        [SerializeField] private SkeletonAnimation _animator;
        [SerializeField] private List<TotemImageData> _imagesData = new List<TotemImageData>();
        [SerializeField] private List<BlockAnimationData> _blockImagesData = new List<BlockAnimationData>();

        private ITargetComponent _targetComponent;
        private TotemType _totemType;
        private int _level = MAX_LEVEL;
        private TotemController _controller;
        public int Level { get { return _level; } }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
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
            _controller.AddTotem(this);
            _imageSprite.SetSprite(GetImageName(totemType));
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();
            // Replaces the property table with a single Targetable entry resolved from this game
            // object.
            _properties = new Dictionary<int, IItemProperty> { { (int)ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() } };
        }

        private void DealDamage()
        {
            // The damaged signal fires on every hit, including hits on a totem already at level 0.
            _itemDamagedSignal.Fire(this, false, 0);
            // At level 0 the controller is not notified again, so the all-destroyed check runs
            // only on hits that lower a level.
            if (_level == 0)
                return;
            _level--;
            _animator.gameObject.SetActive(true);
            // The animation is looked up by the level after the decrement, so _blockImagesData
            // needs entries for levels 2, 1 and 0. It plays once, not looped.
            _animator.state.SetAnimation(0, GetBlockAnimationName(_level), false);
            _controller.TotemDamaged();
        }

        private string GetImageName(TotemType totemType)
        {
            return _imagesData.FirstOrDefault(c => c.TotemType == totemType).SpriteName;
        }

        private string GetBlockAnimationName(int level)
        {
            return _blockImagesData.FirstOrDefault(c=>c.Level==level).AnimationName;
        }
    }
}
