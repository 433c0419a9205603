/*
 * Flies a fireball to a node's item, then reports back. The stored callback and node are handed
 * back together when the move ends. If the target cell is empty, the callback runs at once without
 * any movement. Otherwise the sprite scales up from zero over 0.1 s, the fireball rotates to face
 * the target in the XY plane, and a linear tween moves it there.
 */
using System;
using DG.Tweening;
using Game_Legacy.Damage;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy
{
    public class SuperLongFireball : MonoBehaviour
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private Transform _transform;

        private Action<DestroyNode, SuperLongFireball> _callback;
        private DestroyNode _node;
        
        public void MoveToTarget(DestroyNode node, Action<DestroyNode, SuperLongFireball> callback)
        {
            _callback = callback;
            _node = node;
            
            // The node's item is read when the move starts; later changes to the cell don't
            // redirect the fireball.
            BaseItem destinationItem = node.GetCell().Item;
            if (destinationItem == null)
            {
                OnMoveFinished();
                return;
            }
            
            _sprite.transform.localScale = Vector3.zero;
            _sprite.transform.DOScale(1f, 0.1f);

            Vector3 difference = destinationItem.transform.position - _transform.position;
            // The angle from the X axis to the target, in degrees; a target straight above gives
            // 90.
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            _transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);

            float distance = Vector3.Distance(_transform.position, destinationItem.transform.position);
            // A speed of about 0.7 units per 0.06 s, so a target 7 units away takes 0.6 s.
            float duration = distance / 0.7f * 0.06f;
            _transform.DOMove(destinationItem.transform.position.SetZ(50), duration).OnComplete(OnMoveFinished).SetEase(Ease.Linear);
        }

        private void OnMoveFinished()
        {
            _callback.Invoke(_node, this);
        }
    }
}
