/*
 * A targetable board item showing one of three sprites chosen by SkullType; either kind of damage
 * only fires the damaged signal with false and 0.
 */
using System;
using Game.Field.Events;
using Game_Legacy;
using Game.Signals;
using Game.Task;
using Zenject;

namespace Game
{
    public class Skull : BaseItem, ITargetable, IItemProperty
    {
        [UnityEngine.SerializeField] 
        private tk2dSprite _mainGraphics;

        private SkullData _skullData;
        
        public Skull()
        {
            // The item type is fixed in the constructor, before any initialization runs.
            this.ItemType = ItemType.Skull;
        }
        
        public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            // A direct cast, so data of another type throws InvalidCastException instead of giving
            // null.
            _skullData = (SkullData) data;
            switch (_skullData.SkullType)
            {
                case SkullType.Purple: _mainGraphics.SetSprite("Skull1"); break;
                case SkullType.Yellow: _mainGraphics.SetSprite("Skull2"); break;
                case SkullType.Green: _mainGraphics.SetSprite("Skull3"); break;
                default:
                    // Any SkullType other than the three handled ones throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }
    }
}
