/*
 * Shows a treasure object. SetModel keeps the model as a TreasureModel and picks the sprite named
 * Treasure plus its type, the same naming ScoreItem uses.
 */
using UnityEngine;

namespace Digger
{
    public class TreasureView : ObjectView
    {
        [SerializeField]
        private tk2dSprite _sprite;

        private TreasureModel _model;

        public override ObjectType ObjectType
        {
            get { return Digger.ObjectType.Treasure; }
        }

        public override void SetModel(ObjectModel model)
        {
            base.SetModel(model);

            // A model that is not a TreasureModel leaves _model null, and UpdateGraphics then
            // throws.
            _model = model as TreasureModel;

            UpdateGraphics();
        }

        private void UpdateGraphics()
        {
            _sprite.SetSprite("Treasure" + _model.TreasureType.ToString());
        }
    }
}
