/*
 * Flies a task icon to its panel node over 0.6 seconds and fades it out. The sprite fades over the
 * second half of the flight, starting at 0.3 seconds, so it is fully transparent on arrival.
 * OnMoveFinished then lowers the node's count and returns this item through the callback.
 */
using System;

using DG.Tweening;

using UnityEngine;

using Zenject;

public class AnimatedTaskItem : MonoBehaviour
{
    [Inject] private ITaskGraphicsController _taskGraphicsController;
    [SerializeField] private tk2dSprite _sprite;

    private TaskPanelNode _targetNode;

    private Action<AnimatedTaskItem> _callback;

    public void SetDataAndAnimate(TaskPanelNode targetNode, Action<AnimatedTaskItem> callback)
    {
        _targetNode = targetNode;
        _callback = callback;
        _sprite.SetSprite(_taskGraphicsController.GetSpriteName(targetNode.Data));
        // The alpha is reset to opaque because a reused item was left at zero alpha by its
        // previous fade.
        _sprite.color = new Color(1,1,1,1);

        transform.DOMove(targetNode.transform.position, 0.6f).SetEase(Ease.OutCubic).OnComplete(OnMoveFinished);
        DOTween.ToAlpha(() => _sprite.color, x => { _sprite.color = x; }, 0, 0.3f).SetEase(Ease.InOutCubic).SetDelay(0.3f);
    }

    private void OnMoveFinished()
    {
        _targetNode.DecreaseCount();
        _callback.Invoke(this);
    }
}
