/*
 * Fireball that grows in, turns to face its target node's item and flies to it at constant speed,
 * then reports the node and itself to the callback.
 */
using DG.Tweening;
using Game.Damage;
using UnityEngine;

namespace Game
{
	public class SuperLongFireball : MonoBehaviour
	{
		#region Inspector Variables

		[SerializeField] private tk2dSprite _sprite;
		[SerializeField] private Transform _transform;

		#endregion

		
		private System.Action<DestroyNode, SuperLongFireball> _callback;

		private DestroyNode _node;


		public void MoveToTarget(DestroyNode node, System.Action<DestroyNode, SuperLongFireball> callback)
		{
			_callback = callback;
			_node = node;

			var item = node.GetItem();

			_sprite.transform.localScale = Vector3.zero;
			_sprite.transform.DOScale(1f, 0.1f);

			var direction = item.transform.position - _transform.position;
			// Angle about the z axis from the x axis, so a target straight above gives 90 degrees.
			var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			_transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

			var distance = Vector3.Distance(_transform.position, item.transform.position);
			// Speed is 70 units per 0.06 seconds: a target 140 units away takes 0.12 seconds.
			var time = (distance / 70f) * 0.06f;

			_transform.DOMove(item.transform.position.SetZ(50f), time).SetEase(Ease.Linear).OnComplete(OnMoveFinished);
		}

		private void OnMoveFinished()
		{
			_callback(_node, this);
		}
	}
}
