/*
 * Skull tile whose colour comes from the model's SkullType and picks one of three sprites. Hits of
 * either kind only report a plain false, zero signal.
 */
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using Spine;
using System;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    public class Skull : BaseItem, ITargetable, IItemProperty
    {
        [SerializeField]
        private tk2dSprite _mainGraphics = null;

        public Skull()
        {
            // ItemId is fixed in the constructor, so it is already set before any Initialize call.
            ItemId = ItemId.Skull;
        }

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            switch (itemModel["SkullType"].ToEnum<SkullType>())
            {
                case SkullType.Purple:
                    _mainGraphics.SetSprite("Skull1");
                    break;
                case SkullType.Yellow:
                    _mainGraphics.SetSprite("Skull2");
                    break;
                case SkullType.Green:
                    _mainGraphics.SetSprite("Skull3");
                    break;
                default:
                    // A SkullType other than Purple, Yellow or Green stops setup with
                    // ArgumentOutOfRangeException.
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
