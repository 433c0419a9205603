/*
 * A field item with three levels that drops one level per hit, whether the hit is direct or comes
 * from a nearby item, and reports each hit to a shared TotemController. Initialize(TotemType,
 * TotemController) registers the totem with the controller and sets its image from the serialized
 * type list. Each hit publishes a non-destroying damage event, lowers the level, plays the block
 * animation for the new level and lets the controller check whether every registered totem has
 * reached zero.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field.Events;
using Spine.Unity;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Totem : BaseItem, ITargetable
    {
        public const int MAX_LEVEL = 3;
        
        [SerializeField] private tk2dSprite _imageSprite;
        [SerializeField] private SkeletonAnimation _animator;
        [SerializeField] private List<TotemImageData> _imagesData = new List<TotemImageData>();
        [SerializeField] private List<BlockAnimationData> _blockImagesData = new List<BlockAnimationData>();

        public int Level => _level;
        
        /// <summary>
        /// Starts at MAX_LEVEL, so three hits bring it to 0.
        /// </summary>
        private int _level = MAX_LEVEL;
        private ITargetComponent _targetComponent;

        private TotemType _totemType;
        private TotemController _controller;
        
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
            // Registration is what lets TotemController include this totem when it checks levels.
            _controller.AddTotem(this);

            _imageSprite.SetSprite(GetImageName(totemType));
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            // Only the targetable property is exposed, under key 4 as in Tile.
            _properties = new Dictionary<int, IItemProperty>
            {
                { 4, gameObject.GetInterface<ITargetable>() },
            };
        }

        private void DealDamage()
        {
            // The damage event is published even at level 0, but then the level, animation and
            // controller are left untouched.
            EventPublisher.Publish(new ItemDamagedEvent(this, isDestroyed: false, delay: 0f));

            if (_level == 0)
            {
                return;
            }

            // For example, level 3 hit once becomes 2 and plays the animation entry whose Level is
            // 2.
            _level--;

            _animator.gameObject.SetActive(true);
            _animator.state.SetAnimation(0, GetBlockAnimationName(_level), false);

            // The controller is told after every level drop.
            _controller.TotemDamaged();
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

        #region Graphics

        private string GetImageName(TotemType totemType)
        {
            return _imagesData.FirstOrDefault(c => c.TotemType == totemType).SpriteName;
        }

        private string GetBlockAnimationName(int level)
        {
            // Returns the animation name of the first entry whose Level matches.
            return _blockImagesData.FirstOrDefault(c => c.Level == level).AnimationName;
        }

        #endregion Graphics
    }
}
