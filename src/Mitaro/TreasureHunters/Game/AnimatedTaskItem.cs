/*
 * Flies a task icon sprite to a target position while fading it out and, if requested, shrinking
 * it, then updates the target node. SetDataAndAnimate sets up all the tweens and fires the started
 * signal; when the move tween ends, OnMoveFinished lowers the node's count and passes the item
 * back through the stored callback.
 */
using System;
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Task.Signals;
using Mitaro.TreasureHunters.Tools;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class AnimatedTaskItem : MonoBehaviour
    {
        [Inject] private ITaskGraphicsController _taskGraphicsController;
        [Inject] private AnimatedTaskItemStartedSignal.Trigger _animatedTaskItemStartedSignal;
        [SerializeField] private tk2dSprite _sprite;

        TaskPanelNode _targetNode;
        Action<AnimatedTaskItem> _callback;

        public void SetDataAndAnimate(Vector3 targetPosition, TaskPanelNode targetNode, Action<AnimatedTaskItem> callback, bool animateScale)
        {
            _targetNode = targetNode;
            _callback = callback;
            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(targetNode.Data));
            // A previous run of this same instance leaves alpha at 0 and scale at zero, so both
            // are reset before animating again.
            _sprite.color = new Color(1f, 1f, 1f, 1f);
            transform.localScale = Vector3.one;

            gameObject.transform
                .DOMove(targetPosition, 0.6f)
                .SetEase(Ease.OutCubic)
                .OnComplete(OnMoveFinished);

            // The fade waits 0.3s and then lasts 0.3s, so alpha reaches 0 at 0.6s, exactly when
            // the 0.6s move ends.
            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0, 0.3f)
                .SetEase(Ease.InOutCubic)
                .SetDelay(0.3f);

            if (animateScale)
            {
                // The 0.15s delay plus 0.45s duration also ends at 0.6s, in step with the move.
                gameObject.transform
                    .DOScale(new Vector3(0f, 0f, 1f), 0.45f)
                    .SetEase(Ease.InOutCubic)
                    .SetDelay(0.15f);
            }

            _animatedTaskItemStartedSignal.Fire();
        }

        /// <summary>
        /// The node's count changes only when the icon arrives, not when the flight starts.
        /// </summary>
        void OnMoveFinished()
        {
            _targetNode.DecreaseCount();
            _callback(this);
        }
    }
}
