/*
 * A field item that can be moved, selected and hinted, and that shows one of three sprites picked
 * from the DownItemType in its data. Damage and near damage only publish an ItemDamagedEvent.
 * Collect publishes a task check and then a release of the item. Move, Select and the hint calls
 * go to components fetched in InitializeComponents, so that method must run before them. Both
 * public Initialize overloads run the base setup first and then set the sprite.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DownItem : BaseItem, IMovable, ISelectable, IHintable, IItemProperty
    {
        #region variables

        [SerializeField]
        private tk2dSprite _sprite;

        private IMoveComponent _moveComponent;
        private ISelectComponent _selectComponent;
        private IHintComponent _hintComponent;

        #endregion


        #region overriden methods

        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this));
        }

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

        #endregion


        #region public methods

        public void Collect()
        {
            EventPublisher.Publish(new CheckTaskEvent(this, true));
            EventPublisher.Publish(new ReleaseItem(this));
        }

        public void StartHint()
        {
            _hintComponent.StartHint();
        }

        public void StopHint()
        {
            _hintComponent.StopHint();
        }

        public void Select(bool value)
        {
            _selectComponent.Select(value);
        }

        public void Move(MoveInfo moveInfo)
        {
            _moveComponent.Move(moveInfo);
        }

        /// <summary>
        /// Casts without a check, so data of any type other than DownItemData throws
        /// InvalidCastException here.
        /// </summary>
        private void Initialize(BaseItemData data)
        {
            _sprite.SetSprite(GetSpriteName(((DownItemData)data).Type));
        }

        private string GetSpriteName(DownItemType type)
        {
            switch (type)
            {
                case DownItemType.Compass:
                    return "down_item_compass";
                case DownItemType.Binoculars:
                    return "down_item_binoculars";
                case DownItemType.Flask:
                    return "down_item_flask";
            }

            // Any type not matched above falls back to the compass sprite.
            return "down_item_compass";
        }

        #endregion


        #region protected methods

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            _selectComponent = GetComponent<DefaultSelectComponent>();
            _selectComponent.Initialize();

            // Unlike the move and select components, the hint component gets no Initialize call
            // here.
            _hintComponent = GetComponent<DefaultHintComponent>();

            // Replaces _properties after the base call, registering this object's movable,
            // selectable and hint interfaces under their ItemComponentType keys.
            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
            {
                { (int)ItemComponentType.Moving, gameObject.GetInterface<IMovable>() as IItemProperty },
                { (int)ItemComponentType.Selection, gameObject.GetInterface<ISelectable>() as IItemProperty },
                { (int)ItemComponentType.Hint, gameObject.GetInterface<IHintable>() as IItemProperty },

            };
        }

        #endregion
    }
}
