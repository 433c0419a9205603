/*
 * Model for a treasure piece. SetParams reads its type from TreasureModelParams, the view is kept
 * in a typed field, and Collect announces the collection through events and plays a sound.
 * Treasures always report themselves as fallable.
 */
using System;
using Digger.Events;
using Sound;
using UnityEngine;

namespace Digger
{
    public class TreasureModel : ObjectModel
    {
        // PROPERTIES

        public TreasureModel.Type TreasureType;

        public override ObjectType ObjectType
        {
            get { return ObjectType.Treasure; }
        }

        public override bool IsFallable
        {
            get { return true; }
        }

        public override void SetParams(ObjectModelParams @params)
        {
            // Params must be TreasureModelParams, otherwise the cast yields null and this line
            // throws.
            TreasureType = (@params as TreasureModelParams).TreasureType;
        }

        public void Collect()
        {
            // Events go in order: will-be-destroyed, view destroyed, model destroyed, then
            // collected. The type is copied first so the final event keeps it even if a handler
            // changes TreasureType.
            EventPublisher.Publish(new TreasureWillBeDestroyedRightNow(_view, TreasureType));

            var type = TreasureType;

            EventPublisher.Publish(new ObjectViewDestroyed(_view));
            EventPublisher.Publish(new ObjectModelDestroyed(this));

            EventPublisher.Publish(new TreasureCollected(type));
            SoundPlayer.Play(SoundType.DiggerTreasure);
        }

        // VIEW

        private TreasureView _view;

        public override TView GetView<TView>()
        {
            return _view as TView;
        }

        public override void SetView<TView>(TView view)
        {
            base.SetView(view);
            _view = view as TreasureView;
        }

        public override void ResetView()
        {
            base.ResetView();
            _view = null;
        }

        public enum Type
        {
            X1, X2, X3, X4
        }
    }

    public class TreasureModelParams : ObjectModelParams
    {
        public TreasureModel.Type TreasureType;

        public TreasureModelParams(TreasureModel.Type treasureType)
        {
            TreasureType = treasureType;
        }
    }
}
