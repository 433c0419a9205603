/*
 * Flies one pooled task sprite to a task panel node while fading it out and, if asked, shrinking
 * it. When the move tween ends, it lowers that node's count and passes itself back through the
 * caller's callback. The started signal fires as soon as the tweens are set up, not when they
 * finish.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Game
{
    public class AnimatedTaskItem : MonoBehaviour
    {
        [Inject]
        private ITaskGraphicsController _taskGraphicsController;

        [Inject]
        private Task.Signals.AnimatedTaskItemStartedSignal.Trigger _animatedTaskItemStartedSignal;

        [SerializeField]
        private tk2dSprite _sprite;

        private TaskPanelNode _targetNode;
        private System.Action<AnimatedTaskItem> _callback;

        public void SetDataAndAnimate(Vector3 targetPosition, TaskPanelNode targetNode, System.Action<AnimatedTaskItem> callback, bool animateScale)
        {
            _targetNode = targetNode;
            _callback = callback;

            _sprite.SetSprite(_taskGraphicsController.GetSpriteName(targetNode.Data));
            // A reused item ends its last flight at alpha 0 and possibly scale 0, so colour and
            // scale are reset before the new tweens start.
            _sprite.color = new Color(1f, 1f, 1f, 1f);
            transform.localScale = Vector3.one;

            transform.DOMove(targetPosition, 0.6f)
                .SetEase(Ease.OutCubic)
                .OnComplete(OnMoveFinished);

            // The fade waits 0.3s and runs 0.3s, so it reaches zero at 0.6s, the same moment the
            // move ends.
            DOTween.ToAlpha(() => _sprite.color, x =>
            {
                _sprite.color = x;
            }, 0f, 0.3f)
                .SetEase(Ease.InOutCubic)
                .SetDelay(0.3f);

            if (animateScale)
            {
                // The shrink keeps the same end time (0.15s delay plus 0.45s equals 0.6s); z stays
                // 1.
                transform.DOScale(new Vector3(0, 0, 1), 0.45f)
                    .SetEase(Ease.InOutCubic)
                    .SetDelay(0.15f);
            }

            _animatedTaskItemStartedSignal.Fire();
        }

        /// <summary>
        /// Only the move tween triggers this, so the node's count drops once per item, after it
        /// lands.
        /// </summary>
        private void OnMoveFinished()
        {
            _targetNode.DecreaseCount();
            _callback(this);
        }
    }
}
