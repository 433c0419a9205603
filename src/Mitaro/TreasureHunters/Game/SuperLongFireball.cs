/*
 * Fireball that flies in a straight line to a destroy node's item and then calls back with that
 * node and itself. MoveToTarget scales the sprite up from zero over 0.1 s and turns the transform
 * toward the target. It then starts a linear DOTween move whose duration grows with distance.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Damage;
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class SuperLongFireball : MonoBehaviour
    {
        #region Properties.

        [SerializeField]
        private tk2dSprite _sprite = null;
        [SerializeField]
        private Transform _transform = null;

        private Action<DestroyNode, SuperLongFireball> _callback;
        private DestroyNode _node;

        #endregion

        #region Methods.

        public void MoveToTarget(DestroyNode node, Action<DestroyNode, SuperLongFireball> callback)
        {
            _callback = callback;
            _node = node;

            BaseItem item = node.GetItem();
            _sprite.transform.localScale = Vector3.zero;
            _sprite.transform.DOScale(1f, 0.1f);

            Vector3 difference = item.transform.position - _transform.position;

            // Atan2 gives the direction's angle about z in degrees, so a target straight above
            // gives 90.
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

            _transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);

            float distance = Vector3.Distance(_transform.position, item.transform.position);
            // Speed is fixed at 70 units per 0.06 s, so a target 140 units away takes 0.12 s.
            float duration = distance / 70f * 0.06f;

            _transform.DOMove(item.transform.position.SetZ(50f), duration)
                .OnComplete(OnMoveFinished)
                .SetEase(Ease.Linear);
        }

        private void OnMoveFinished()
        {
            _callback.Invoke(_node, this);
        }

        #endregion
    }
}
