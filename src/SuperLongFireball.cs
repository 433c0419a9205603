/*
 * Flies a fireball to a node's item. The sprite grows from zero to full scale in 0.1 seconds, the
 * body turns to face the target and moves there in a straight line at constant speed. When the
 * move ends, the callback receives the node and this fireball.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SuperLongFireball : MonoBehaviour
{
	public void MoveToTarget(DestroyNode node, Action<DestroyNode, SuperLongFireball> callback)
	{
		_callback = callback;
		_node = node;
	
		var item = node.GetItem();
		
		_sprite.transform.localScale = Vector3.zero;
		_sprite.transform.DOScale(1f, 0.1f);

		var dir = item.transform.position - _transform.position;
		// Atan2 gives the heading in radians; converted to degrees, it rotates the body about Z
		// toward the target.
		var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		_transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		
		var distance = Vector3.Distance(_transform.position, item.transform.position);
		// Speed is fixed: 70 units take 0.06 seconds, so 350 units take 0.3 seconds.
		var time = ((distance / 70) * 0.06f);
		
		_transform.DOMove(item.transform.position.SetZ(50), time)
			.SetEase(Ease.Linear)
			.OnComplete(OnMoveFinished);
	}

	private void OnMoveFinished()
	{
		_callback.Invoke(_node, this);
	}

	[SerializeField] private tk2dSprite _sprite;
	[SerializeField] private Transform _transform;

	private Action<DestroyNode, SuperLongFireball> _callback;
	private DestroyNode _node;
}
