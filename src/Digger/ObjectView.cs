/*
 * Base class for grid object views. It holds the ObjectModel that supplies Coords, places the
 * transform from that model in SetModel, and tweens vertical falls whose duration scales with the
 * distance.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Digger
{
    public abstract class ObjectView : MonoBehaviour
    {
        protected const float FALL_DURATION = 0.2f;
        protected Tween _fallTweener;

        public CellCoords Coords
        {
            get { return _model.Coords; }
        }

        public abstract ObjectType ObjectType { get; }

        public virtual void Activate()
        {
            gameObject.SetActive(true);
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }

        private ObjectModel _model;

        public virtual void SetModel(ObjectModel model)
        {
            _model = model;

            transform.localPosition = model.Coords.GetLocalPosition(model.ObjectType);
        }

        /// <summary>
        /// After ResetModel, reading Coords throws until SetModel runs again.
        /// </summary>
        public void ResetModel()
        {
            _model = null;
        }

        public virtual void Fall(CellCoords toCoords, Action callback)
        {
            // Killing the previous tween skips its OnComplete, so an interrupted fall never calls
            // its callback.
            if (_fallTweener != null)
                _fallTweener.Kill();

            // Duration is 0.2 s per 90 units, for example a 180 unit drop takes 0.4 s. The
            // distance uses GetLocalPosition() without the object type, while the target below
            // passes ObjectType.
            float fullDistance = Math.Abs(transform.localPosition.y - toCoords.GetLocalPosition().y);
            float speedMultiplier = fullDistance / 90f;

            _fallTweener = transform.DOLocalMoveY(toCoords.GetLocalPosition(ObjectType).y, speedMultiplier * FALL_DURATION)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    callback();
                });
        }
    }
}
