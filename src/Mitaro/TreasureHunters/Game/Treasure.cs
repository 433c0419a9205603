/*
 * Field item for a treasure that shows its picture only in the cell matching its generator and,
 * once counted for a task, flies that picture to the task panel. The overriding Initialize stores
 * the treasure data and hides the picture, and the parameterless Initialize later decides whether
 * to show it. CheckTask keeps a completion callback and publishes a task check. Fly moves the item
 * under the task parent and runs CoFly; when that animation's move ends, the item is released to
 * the pool and the stored callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Game.Task.Signals;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class Treasure : BaseItem, ITargetable, IItemProperty
    {
        [SerializeField] private tk2dSprite _imageSprite;
        [SerializeField] private List<TreasureImageData> _imagesData = new List<TreasureImageData>();

        [Inject] private IFieldModel _fieldModel;
        [Inject] private IItemsPool _itemsPool;
        [Inject] private AnimatedTaskItemStartedSignal.Trigger _animatedTaskItemStartedSignal;
        [Inject] private readonly TaskView _view;
        [Inject] private GameController _gameController;
        
        private Action _onFlyCompleted;

        public TreasureData TreasureData { get; private set; }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            TreasureData = (TreasureData)data;
            _imageSprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Damage of either kind changes nothing on the treasure itself and only publishes an
        /// ItemDamagedEvent for it.
        /// </summary>
        public override void Damage()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0f));
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0f));
        }

        public void Initialize()
        {
            // Throws if no treasure generator has coordinates equal to
            // TreasureData.TreasureCoords; the picture is shown only when that generator sits at
            // this item's own coordinates.
            var gens = _fieldModel.GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure);
            var generator = gens.First(i => i.Coords == TreasureData.TreasureCoords);
            var same = generator.Coords == Coords;
            if (same)
            {
                _imageSprite.SetSprite(_imagesData.First(i => i.TreasureType == generator.Type).SpriteName);
                var bounds = _imageSprite.CurrentSprite.GetBounds();
                // The offsets follow the sprite size: extents of (70, 50) give a local position of
                // (35, -15), and extents of (35, 35) give (0, 0).
                var xPos = bounds.extents.x - 35f;
                var yPos = 35f - bounds.extents.y;
                _imageSprite.transform.localPosition = new Vector3(xPos, yPos, _imageSprite.transform.localPosition.z);
                _imageSprite.gameObject.SetActive(true);
                // The picture starts fully transparent and black before FadeController fades it
                // in.
                _imageSprite.color = new Color(0, 0, 0, 0);
                FadeController.FadeIn(_imageSprite, 0.2f, 1f, Ease.Linear);
            }
        }

        public void CheckTask(Action onFlyCompleted)
        {
            // Stored for OnMoveFinished, which calls it after the flight ends and the item is back
            // in the pool.
            _onFlyCompleted = onFlyCompleted;
            EventPublisher.Publish(new CheckTaskEvent(this, true));
        }

        public void Fly(TaskPanelNode panelNode)
        {
            transform.SetParent(_view.TaskParent);
            // Local position and scale are reset after re-parenting so the item keeps its grid
            // spot under the new parent.
            transform.localPosition = Coords.GetLocalPosition();
            transform.localScale = Vector3.one;
            
            var panelPosition = panelNode.transform.position;
            // X and Y come from the panel's world position, while Z keeps the item's local Z.
            var targetPosition = new Vector3(panelPosition.x, panelPosition.y, transform.localPosition.z);
            StartCoroutine(CoFly(targetPosition, panelNode));
            _animatedTaskItemStartedSignal.Fire();
        }

        private IEnumerator CoFly(Vector3 targetPosition, TaskPanelNode panelNode)
        {
            // Timeline from start: by 0.3 s the picture fades in, grows to 1.3 and goes from black
            // to white tint. By 0.7 s it shrinks to 0.8 and darkens again. A 12-degree tilt starts
            // at 0.9 s and the 0.8 s move at 1.1 s. At 1.4 s it shrinks and fades out while the
            // panel count drops.
            _imageSprite.color = new Color(0, 0, 0, 0);
            DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 1f, 0.3f).SetEase(Ease.InOutCubic);
            _imageSprite.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic);
            DOTween.To(() => _imageSprite.color.r, i => _imageSprite.color = new Color(i, i, i, _imageSprite.color.a),
                1f, 0.3f);
            SoundController.Play(SoundType.PlateApp);
            yield return new WaitForSeconds(0.3f);
            
            _imageSprite.transform.DOScale(0.8f, 0.4f).SetEase(Ease.OutCubic);
            DOTween.To(() => _imageSprite.color.r, i => _imageSprite.color = new Color(i, i, i, _imageSprite.color.a),
                0f, 0.4f);
            yield return new WaitForSeconds(0.4f);
            
            _imageSprite.transform.DOScale(1f, 0.4f).SetEase(Ease.OutCubic);
            // Waits only 0.2 s although the scale tween runs 0.4 s, so the following rotation
            // overlaps it.
            yield return new WaitForSeconds(0.2f);
            
            _imageSprite.transform.DOLocalRotate(new Vector3(0, 0, 12), 0.5f).SetEase(Ease.InCubic);
            yield return new WaitForSeconds(0.2f);
            
            // The move ends about 1.9 s after start, together with the fade-out begun at 1.4 s,
            // and OnMoveFinished fires then.
            _imageSprite.transform.DOMove(targetPosition, 0.8f).SetEase(Ease.OutQuad).OnComplete(OnMoveFinished);
            SoundController.Play(SoundType.PlateFly);
            yield return new WaitForSeconds(0.3f);
            
            _imageSprite.transform.DOScale(0.5f, 0.5f).SetEase(Ease.OutCubic);
            DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 0f, 0.5f).SetEase(Ease.InOutCubic);
            // The panel count drops as the fade starts, before the move completes.
            panelNode.DecreaseCount();
        }

        private void OnMoveFinished()
        {
            // The item is released first and the callback runs after, so the callback sees the
            // item already back in the pool.
            _itemsPool.ReleaseItem(this);
            if (_onFlyCompleted != null)
                _onFlyCompleted.Invoke();
        }

        [Serializable]
        private class TreasureImageData
        {
            public TreasureType TreasureType;
            public string SpriteName;
        }
    }
}
