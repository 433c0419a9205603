/*
 * A task bag item that shows its image only in the cell of its treasure generator and later flies
 * that image to a task panel node. The BaseItem Initialize stores the TreasureData and hides the
 * image, and the parameterless Initialize reveals it when the item sits on its generator.
 * CheckTask stores a completion callback and fires the task check. Fly reparents the item and runs
 * a timed tween sequence; when the move ends, the item returns to the pool and the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Field;
using Game.Game;
using Game.Task;
using Game.Task.Signals;
using Sound;
using UnityEngine;
using Zenject;

namespace Game
{
    /// <summary>
    /// Bags for task.
    /// </summary>
    public class Treasure : BaseItem, ITargetable
    {
        [Serializable]
        private class TreasureImageData
        {
            public TreasureType TreasureType;
            public string SpriteName;
        }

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

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public void Initialize()
        {
            var generators = _fieldModel.GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure);
            // First throws if no treasure generator has coordinates equal to
            // TreasureData.TreasureCoords.
            var generator = generators.First(i => i.Coords == TreasureData.TreasureCoords);
            var isItemInOwnCell = generator.Coords == Coords;
            if (isItemInOwnCell)
            {
                _imageSprite.SetSprite(_imagesData.First(i => i.TreasureType == generator.Type).SpriteName);
                var bounds = _imageSprite.CurrentSprite.GetBounds();
                // Offsets the sprite by its extents relative to (-35, 35), keeping z. For example,
                // extents of (50, 20) give a local position of (15, 15).
                _imageSprite.transform.localPosition = new Vector3(bounds.extents.x - 35, 35 - bounds.extents.y, _imageSprite.transform.localPosition.z);
                _imageSprite.gameObject.SetActive(true);
                _imageSprite.color = new Color(0, 0, 0, 0);
                FadeController.FadeIn(_imageSprite, 0.2f, 1, Ease.Linear);
            }
        }

        public void CheckTask(Action onFlyCompleted)
        {
            // The callback is stored before the signal fires, so it is already set when a later
            // fly finishes in OnMoveFinished.
            _onFlyCompleted = onFlyCompleted;
            _checkTaskSignal.Fire(this, true);
        }

        public void Fly(TaskPanelNode panelNode)
        {
            transform.SetParent(_view.TaskParent);
            transform.localPosition = Coords.GetLocalPosition();
            transform.localScale = Vector3.one;
            // Takes the panel node's world x and y but keeps this item's local z.
            var targetPosition = new Vector3(panelNode.transform.position.x, panelNode.transform.position.y, transform.localPosition.z);
            StartCoroutine(CoFly(targetPosition, panelNode));
            _animatedTaskItemStartedSignal.Fire();
        }

        /// <summary>
        /// Timeline: from 0 to 0.3 s the image fades in, grows to 1.3 and tints from black to
        /// white; from 0.3 to 0.7 s it shrinks to 0.8 and tints back to black. At 0.7 s it returns
        /// to scale 1, at 0.9 s it tilts to 12 degrees, and at 1.1 s it starts an 0.8 s move. At
        /// 1.4 s it shrinks to 0.5, fades out and decreases the panel count; the move completes
        /// near 1.9 s.
        /// </summary>
        IEnumerator CoFly(Vector3 targetPosition, TaskPanelNode panelNode)
        {
            _imageSprite.color = new Color(0, 0, 0, 0);
            DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 1f, 0.3f).SetEase(Ease.InOutCubic);
            _imageSprite.transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic);
            // Writes one tweened value into red, green and blue alike, so the tint stays grey,
            // while alpha is tweened separately.
            DOTween.To(() => _imageSprite.color.r, i => _imageSprite.color = new Color(i, i, i, _imageSprite.color.a), 1f, 0.3f);
            SoundPlayer.Play(SoundType.PlateApp);
            yield return new WaitForSeconds(0.3f);
            _imageSprite.transform.DOScale(0.8f, 0.4f).SetEase(Ease.OutCubic);
            DOTween.To(() => _imageSprite.color.r, i => _imageSprite.color = new Color(i, i, i, _imageSprite.color.a), 0f, 0.4f);
            yield return new WaitForSeconds(0.4f);
            _imageSprite.transform.DOScale(1, 0.4f).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(0.2f);
            _imageSprite.transform.DOLocalRotate(new Vector3(0, 0, 12), 0.5f).SetEase(Ease.InCubic);
            yield return new WaitForSeconds(0.2f);
            // Only the image child is moved; its completion, not the coroutine's end, releases the
            // item.
            _imageSprite.transform.DOMove(targetPosition, 0.8f).SetEase(Ease.OutQuad).OnComplete(OnMoveFinished);
            SoundPlayer.Play(SoundType.PlateFly);
            yield return new WaitForSeconds(0.3f);
            _imageSprite.transform.DOScale(0.5f, 0.5f).SetEase(Ease.OutCubic);
            DOTween.ToAlpha(() => _imageSprite.color, x => _imageSprite.color = x, 0f, 0.5f).SetEase(Ease.InOutCubic);
            panelNode.DecreaseCount();
        }

        private void OnMoveFinished()
        {
            // Released to the pool before the callback runs; the callback may be null and is then
            // skipped.
            _itemsPool.ReleaseItem(this);
            if (_onFlyCompleted != null)
                _onFlyCompleted();
        }
    }
}
