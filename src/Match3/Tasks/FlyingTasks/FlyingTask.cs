using System;
using DG.Tweening;
using UnityEngine;

namespace Match3.Tasks.FlyingTasks
{
    /// <summary>
    /// A task's icon flying from the destroyed item to the task on the panel.
    /// </summary>
    public class FlyingTask : MonoBehaviour
    {
        private const float FLIGHT_DURATION = 0.6f;

        [SerializeField] private tk2dSprite _icon;

        public void Fly(Vector3 from, Vector3 to, string spriteName, Action<FlyingTask> onArrived)
        {
            _icon.SetSprite(spriteName);
            transform.position = from;
            transform.DOMove(to, FLIGHT_DURATION).SetEase(Ease.InSine).OnComplete(() => onArrived(this));
        }
    }
}
