/*
 * Flies a task's icon from a board item to its panel node, or to the stone eater's mouth while
 * that is active, fading it on the way. When the move ends it decrements the node's count and then
 * calls the caller's callback. Positions are converted from the scene content camera to the UI
 * camera.
 */
using System;
using DG.Tweening;
using Game_Legacy.Tasks.Signals;
using Scenes.Match3.Items.Substrates.Treasures;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Game_Legacy.Tasks
{
    public class FlyingTaskIcon : MonoBehaviour
    {
        [SerializeField] protected tk2dSprite _sprite;

        [Inject] protected readonly TaskPanel _taskPanel;
        [Inject] protected readonly FlyingTaskIconRunSignal _flyingTaskIconRunTrigger;
        [Inject] protected readonly StoneEaterController _stoneEaterController;

        public virtual void InitializeAndRun(BaseItem item, Task task, Action onFlyingFinished)
        {
            // The task needs a panel node with the same id and subtype, because the arrival step
            // calls DecreaseCount on it.
            TaskPanelNode taskPanelNode = _taskPanel.GetTaskNode(task);
            _sprite.SetSprite(task.GetSpriteName());
            // Opacity and scale are reset on every run, since a reused icon keeps the fade from
            // its last flight.
            _sprite.color = new Color(1, 1, 1, 1);
            transform.localScale = Vector3.one;
            transform.position = TaggedCameras.TransfromPointFromCameraToAnother(item.transform.position,
                TaggedCameraId.SceneContent,
                TaggedCameraId.SceneUi).SetZ(-100);

            bool stoneEaterActive = _stoneEaterController.IsActive;
            
            Vector3 targetPoint = stoneEaterActive
                    ? TaggedCameras.TransfromPointFromCameraToAnother(_stoneEaterController.GetMouthPosition(),
                        TaggedCameraId.SceneContent, TaggedCameraId.SceneUi)
                    : taskPanelNode.transform.position;
            
            transform.DOMove(targetPoint, 0.6f)
                .SetEase(Ease.OutCubic)
                .OnComplete(() =>
                {
                    taskPanelNode.DecreaseCount();
                    onFlyingFinished();
                });

            // The fade starts halfway, at 0.3 s, and lasts 0.3 s, so the icon is fully transparent
            // as it arrives at 0.6 s.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.3f)
                .SetEase(Ease.InOutCubic)
                .SetDelay(0.3f);
            
           // The signal fires at launch, not on arrival.
           _flyingTaskIconRunTrigger.Fire();
        }
    }
}
