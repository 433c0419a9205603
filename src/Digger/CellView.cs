/*
 * Unity component that draws one ground cell from its CellModel. It places itself by the cell's
 * coordinates, picks a background, takes pooled views for the cell's objects and covers unseen
 * cells with a sprite that can fade away. Initialize must be called before the other methods, and
 * ReleaseObjects hands the object views back to the pool. A click fires CellClickedSignal with the
 * model.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ModestTree;
using UnityEngine;
using Zenject;
using Digger.Control.Signals;
using Random = UnityEngine.Random;

namespace Digger
{
    public class CellView : MonoBehaviour
    {
        [Inject] private readonly ObjectsPool _objectsPool;
        [Inject] private readonly CellClickedSignal.Trigger _cellClickedSignal;

        [SerializeField] private tk2dSprite _background;
        [SerializeField] private TextMeshController _coordsText;
        [SerializeField] private tk2dSprite _terraIncognita;

        /// <summary>
        /// Keyed by object type, so a cell holds at most one view per type, and Dictionary.Add
        /// throws on a second one.
        /// </summary>
        public Dictionary<ObjectType, ObjectView> Objects = new Dictionary<ObjectType, ObjectView>();
        /// <summary>
        /// Rebuilt from Objects about once a second by Update.
        /// </summary>
        public List<ObjectView> ObjectsTest = new List<ObjectView>();
        
        private CellModel _model;
        private float _timer = 1f;

        public void Initialize(CellModel model)
        {
            _model = model;
            
            UpdatePosition();
            UpdateBackground();
            InitializeObjects();
            InitializeTerraIncognita();
        }

        public void Update()
        {
            if (_timer < 0)
            {
                ObjectsTest.Clear();
                foreach (var pair in Objects)
                {
                    ObjectsTest.Add(pair.Value);
                }

                _timer = 1f;
            }
            else
            {
                _timer -= Time.deltaTime;
            }
        }

        public void InitializeObjects()
        {
            foreach (var pair in _model.Objects)
            {
                var @object = _objectsPool.GetInstance(pair.Key);
                // Parented to the cell's parent, not the cell, so object views sit beside cells
                // and do not move with the cell's transform.
                @object.transform.parent = transform.parent;
                // Links the model to its pooled view; for a block this also shows or hides the
                // treasure sprite.
                pair.Value.SetView(@object);
                Objects.Add(pair.Key, @object);
            }
        }

        public void ReleaseObjects()
        {
            foreach (var pair in Objects)
            {
                _objectsPool.ReleaseInstance(pair.Value);
            }
            Objects.Clear();
        }

        public void HideTerraIncognita(bool withAnimation, int index = 0)
        {
            if (withAnimation)
            {
                // Fades alpha to zero over 0.2 s, with 0.005 s of delay per index, so index 20
                // starts 0.1 s late and neighbouring cells reveal in a stagger. The sprite is
                // disabled when the fade ends.
                DOTween.ToAlpha(() => _terraIncognita.color, c => _terraIncognita.color = c, 0f, 0.2f)
                    .SetDelay(index * 0.005f)
                    .OnComplete(() => _terraIncognita.gameObject.SetActive(false));
            }
            else
            {
                _terraIncognita.gameObject.SetActive(false);
            }
        }

        private void UpdatePosition()
        {
            transform.localPosition = _model.Coords.GetLocalPosition();
        }

        private void InitializeTerraIncognita()
        {
            _terraIncognita.gameObject.SetActive(!_model.IsVisible);
            // Restores full opacity in case an earlier fade left alpha at zero.
            _terraIncognita.color = Color.white;
        }
        
        private void UpdateBackground()
        {
            var isGround = _model.Coords.Row == 0;
            _background.gameObject.SetActive(!isGround);
            if (isGround) return;
            
            // Roughly 70 percent of cells get the default sprite; the rest get SpecialBackground0
            // to SpecialBackground10, because the integer Range excludes 11.
            var value = Random.Range(0.0f, 1.0f);
            var isDefaultSprite = value < 0.7f;
            if (isDefaultSprite)
            {
                _background.SetSprite("DefaultBackground");
            }
            else
            {
                var index = Random.Range(0, 11);
                _background.SetSprite("SpecialBackground" + index);
            }
        }

        private void OnClick()
        {
            _cellClickedSignal.Fire(_model);
        }

        /// <summary>
        /// Unity calls this when the cell's collider is clicked.
        /// </summary>
        private void OnMouseDown()
        {
            OnClick();
        }
    }
}
