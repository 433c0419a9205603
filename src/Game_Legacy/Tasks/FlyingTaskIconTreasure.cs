/*
 * A flying icon for treasures that rebuilds a grid of part sprites sized from the treasure id,
 * offsets it around the icon, then runs a staged coroutine: grow and brighten, bounce, tilt toward
 * the target, fly while fading, then shrink. As with the base icon, arrival decrements the
 * matching node's count before the callback, and the signal fires at launch.
 */
using System;
using System.Collections;
using DG.Tweening;
using Scenes.Match3.Items.Substrates.Treasures;
using Sounds;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy.Tasks
{
    public class FlyingTaskIconTreasure : FlyingTaskIcon
    {
        /// <summary>
        /// A depth offset from the panel node's z, used both for the start position and for the
        /// target point.
        /// </summary>
        private const float TreasureFlyZOffset = -50f;

        [SerializeField] private GameObject _partPrefab;
        [SerializeField] private Transform _partsParent;

        /// <summary>
        /// Part sprites indexed as [column, row]; they are kept between runs so the old parts can
        /// be destroyed before a new grid is built.
        /// </summary>
        private tk2dSprite[,] _sprites;

        public override void InitializeAndRun(BaseItem item, Task task, Action onFlyingFinished)
        {
            // These resets undo the anchor offset and tilt left by the previous run before new
            // ones are applied.
            _partsParent.transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
            
            // The item must be a Treasure. The "Treasure_" prefix is stripped, and only the first
            // and last characters of the rest are read as width and height, so a one-character
            // rest gives a square grid.
            var treasureId = (item as Treasure).TreasureId;
            var clearedName = treasureId.ToString().Remove(0, "Treasure_".Length);
            
            int width = clearedName[0].ToString().ToInt();
            int height = clearedName[clearedName.Length - 1].ToString().ToInt();

            if (_sprites != null)
            {
                foreach (var s in _sprites)
                {
                    Destroy(s.gameObject);
                }
            }
            _sprites = new tk2dSprite[width, height];
            
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    var part = Instantiate(_partPrefab);
                    part.transform.parent = _partsParent;
                    // Parts step 0.7 units right per column and down per row from the parent's
                    // origin.
                    part.transform.localPosition = new Vector2(i * 0.7f, -j * 0.7f);
                    var sprite = part.GetComponent<tk2dSprite>();
                    _sprites[i, j] = sprite;
                    // Sprite names join the id, column and row, lowercased.
                    sprite.SetSprite($"{treasureId}_{i}_{j}".ToLower());
                }
            }

            TaskPanelNode taskPanelNode = _taskPanel.GetTaskNode(task);
            
            transform.localScale = Vector3.one;
            transform.position = TaggedCameras.TransfromPointFromCameraToAnother(item.transform.position,
                TaggedCameraId.SceneContent,
                TaggedCameraId.SceneUi).SetZ(taskPanelNode.transform.position.z + TreasureFlyZOffset);
            
            UpdateAnchors();
            
            bool stonyEaterActive = _stoneEaterController.IsActive;
            
            Vector3 targetPoint = stonyEaterActive
                    ? TaggedCameras.TransfromPointFromCameraToAnother(_stoneEaterController.GetMouthPosition(),
                        TaggedCameraId.SceneContent, TaggedCameraId.SceneUi)
                    : taskPanelNode.transform.position.AddZ(TreasureFlyZOffset);

            CoroutineExtensions.Execute(CoFly(targetPoint, taskPanelNode, onFlyingFinished), this);
            
            _flyingTaskIconRunTrigger.Fire();
        }
        
        /// <summary>
        /// Applies opposite offsets of half the grid span to the parts parent and the root; 0.35 is
        /// half the 0.7 step. For width 2 and height 3, the parts parent moves by (-0.35, 0.7) and
        /// the root by (0.35, -0.7).
        /// </summary>
        private void UpdateAnchors()
        {
            int height = _sprites.GetLength(1);
            int width = _sprites.GetLength(0);
            _partsParent.transform.AddXY(-0.35f * (width - 1), 0.35f * (height - 1));
            transform.AddXY(0.35f * (width - 1), -0.35f * (height - 1));
        }
        
        private IEnumerator CoFly(Vector3 targetPosition, TaskPanelNode taskPanelNode, Action onFlyingFinished)
        {
            transform.DOScale(1.3f, 0.3f).SetEase(Ease.OutCubic);
            DoForEachSprite(sprite =>
            {
                // Tweens red from its current value to 1 and copies it into green and blue, so
                // each part ends at a white tint with its alpha kept.
                DOTween.To(() => sprite.color.r, i => sprite.color = new Color(i, i, i, sprite.color.a), 1, 0.3f);
            });
            SoundsPlayer.Play(SoundId.TreasureApp);
            yield return new WaitForSeconds(0.3f);
            transform.DOScale(0.8f, 0.4f).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(0.4f);
            transform.DOScale(1f, 0.4f).SetEase(Ease.OutCubic);
            // Only 0.2 s of the 0.4 s settle is waited, so the tilt starts while the scale is
            // still returning to 1.
            yield return new WaitForSeconds(0.2f);
            bool toLeft = targetPosition.x < transform.position.x;
            // Leans 12 degrees toward the side the target lies on.
            transform.DOLocalRotate(new Vector3(0, 0, toLeft ? 12 : -12), 0.5f).SetEase(Ease.InCubic);
            yield return new WaitForSeconds(0.2f);
            // Arrival comes about 1.9 s after the start: 0.3 + 0.4 + 0.2 + 0.2 s before the 0.8 s
            // flight.
            transform.DOMove(targetPosition, 0.8f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                taskPanelNode.DecreaseCount();
                onFlyingFinished();
            });
            DoForEachSprite(sprite =>
            {
                // The one-second fade outlasts the 0.8 s flight, so the parts are still partly
                // visible on arrival.
                DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0, 1f).SetEase(Ease.InOutCubic);
            });
            SoundsPlayer.Play(SoundId.TreasureFly);
            yield return new WaitForSeconds(0.3f);
            transform.DOScale(0.5f, 1f).SetEase(Ease.OutCubic);
        }

        private void DoForEachSprite(Action<tk2dSprite> action)
        {
            for (int i = 0; i < _sprites.GetLength(0); i++)
            {
                for (int j = 0; j < _sprites.GetLength(1); j++)
                {
                    action(_sprites[i, j]);
                }
            }
        }
    }
}
