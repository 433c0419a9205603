/*
 * Models a destructible block whose durability Level comes from its type, 1 to 3, and drops by
 * each damage value until it reaches zero and ObjectModelDestroyed is published. SetParams must
 * run before any hit. SetCoords must run before SetView, because SetView reads the cell to show a
 * treasure. A view must be attached before TakeDamage, because every hit starts a view animation.
 */
using System;
using Digger.Events;
using Digger.Sound;

namespace Digger
{
    public class BlockModel : ObjectModel
    {
        public Type BlockType;
        public int Level;

        public override ObjectType ObjectType => ObjectType.Block;

        private BlockModelParams _params;
        private BlockView _view;

        /// <summary>
        /// Holds the running damage animation so the next hit can stop it before starting its own,
        /// keeping the animations from overlapping.
        /// </summary>
        private UnityEngine.Coroutine _damageCoroutine; 

        public enum Type
        {
            X1,
            X2,
            X3,
        }

        public override void SetParams(ObjectModelParams @params)
        {
            // A params object of another type, or null, leaves _params null and the next line
            // throws.
            _params = @params as BlockModelParams;
            BlockType = _params.BlockType;
            switch (BlockType)
            {
                case Type.X1:
                    Level = 1;
                    break;
                case Type.X2:
                    Level = 2;
                    break;
                case Type.X3:
                    Level = 3;
                    break;
                // An unlisted type keeps Level at its current value, 0 for a fresh model, which
                // TakeDamage then treats as already destroyed.
                default:
                    Log.Info("No implementation for " + BlockType);
                    break;
            }
        }

        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            // Blocks at Level zero ignore further hits, so destruction is published only once.
            if (Level <= 0) return;

            if (_damageCoroutine != null)
            {
                _damageCoroutine.StopExecuting(_view);
                _damageCoroutine = null;
            }
            
            base.TakeDamage(value);
            // Clamped at zero: a Level 2 block hit for 5 ends at 0, not -3, and counts as
            // destroyed.
            Level = Math.Max(0, Level - value);
            var isLevelZero = Level <= 0;
            _damageCoroutine = _view.CoDamage(Level, _cellModel.IsVisible, () =>
            {
            }).Execute(_view);
            if (isLevelZero)
            {
                EventPublisher.Publish(new ObjectModelDestroyed(this));   
            }
        }
        
        public override TView GetView<TView>()
        {
            return _view as TView;
        }

        public override void SetView<TView>(TView view)
        {
            base.SetView(view);
            _view = view as BlockView;
            
            // Reads _cellModel, which SetCoords sets, so calling this before SetCoords throws.
            if (_cellModel.ContainsObject(ObjectType.Treasure))
            {
                _view.ShowTreasureSprite(_cellModel.GetObject<TreasureModel>(ObjectType.Treasure).TreasureType);
            }
            else
            {
                _view.HideTreasureSprite();
            }
        }

        public override void ResetView()
        {
            base.ResetView();
            _view = null;
        }
    }
}
