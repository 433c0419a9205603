namespace LevelEditor.FieldArea
{
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using Scenes.Match3.Fields;
    using UnityEngine;

    /// <summary>
    /// The view of one item or edge in an editor cell: it keeps the item's model and the cell's
    /// coords; a hiding blocker is drawn half transparent in the transparent-blockers mode.
    /// </summary>
    public class Item : MonoBehaviour
    {
        private const float TRANSPARENT_ALPHA = 0.5f;

        [SerializeField]
        protected tk2dSprite _sprite;

        public ItemModel ItemModel { get; private set; }
        public Coords Coords { get; private set; }

        public virtual void Initialize(ItemModel itemModel, Coords coords)
        {
            ItemModel = itemModel;
            Coords = coords;
            gameObject.name = itemModel.ItemId.ToString();
            SwitchTransparentMode(false);
        }

        /// <summary>
        /// Shows the item again from its model, after a param of the model was changed in place.
        /// </summary>
        public void ReInitialize()
        {
            Initialize(ItemModel, Coords);
        }

        public void SwitchTransparentMode(bool value)
        {
            var color = _sprite.color;
            color.a = value ? TRANSPARENT_ALPHA : 1f;
            _sprite.color = color;
        }
    }
}
