/*
 * One piece of a treasure group that takes no damage and is never a bonus target. Setup reads the
 * group parent's coordinates and the treasure type, then picks the sprite for this cell's place in
 * the group.
 */
namespace Match3.Items.Substrates.Treasures
{
    using Scenes.Match3;
    using Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using Scenes.Match3.Items.Substrates.Treasures;
    using Scenes.Match3.Tasks;
    using UnityEngine;
    using Utils.Extensions;

    public class Treasure : Item
    {
        [SerializeField]
        private tk2dSprite _sprite;

        public Coords TreasureCoords
        {
            get;
            private set;
        }

        public TreasureId TreasureId
        {
            get;
            private set;
        }

        public override ItemId ItemId
        {
            get
            {
                return ItemId.Treasure;
            }
        }

        public override TaskId TaskId
        {
            get
            {
                return TaskId.Treasure;
            }
        }

        public override bool CanBeTargetForBonus
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Hits never destroy or change it.
        /// </summary>
        public override void DirectDamage(System.Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        public override void NearDamage(System.Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            TreasureCoords = _itemModel["GroupParentCoords"].ToCoords();
            TreasureId = _itemModel["TreasureType"].ToEnum<TreasureId>();

            // The name is type, column offset and row offset from the group parent, lowercased.
            // For example, a piece one column and two rows past the parent gets "{type}_1_2" in
            // lower case.
            _sprite.SetSprite(string.Format("{0}_{1}_{2}", TreasureId, Coords.Column - TreasureCoords.Column, Coords.Row - TreasureCoords.Row).ToLower());
        }
    }
}
