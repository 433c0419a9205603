/*
 * Animates an item along its path. Move sets the item's final coords through the base, then builds
 * a DOTween sequence with one linear segment per path position, each starting where the previous
 * one ended. When the sequence completes it plays the landing animation and reports the MoveInfo
 * to the injected moving controller. Initialize must run before Move to cache the transform.
 */
using Game.Moving;
namespace Game
{
	using Moving;
	using UnityEngine;
	using Zenject;
	using DG.Tweening;

	public class DefaultMoveComponent : BaseMoveComponent
	{
		#region Private Fields

		[Inject]
		private IMovingController _movingController;

		[Inject]
		private PositionHelper _positionHelper;

		[SerializeField]
		private float _movingDuration;
		[SerializeField]
		private Animation _animation;

		/// <summary>
		/// Kept for the completion callback, which receives no arguments.
		/// </summary>
		private MoveInfo _moveInfo;
		private Transform _transform;

		#endregion

		#region Public Methods

		public override void Move(MoveInfo moveInfo)
		{
			// The item's coords change to the destination at once, before any animation runs.
			base.Move(moveInfo);

			this._moveInfo = moveInfo;

			var sequence = DOTween.Sequence()
				.OnComplete(this.OnMoveComplete)
				.SetEase(Ease.Linear);

			for (var i = 0; i < moveInfo.Positions.Count; i++)
			{
				var coords = moveInfo.Positions[i];
				var endPosition = this._positionHelper.GetLocalPosition(coords, this._item.ItemType);
				// The first segment starts from the current local position, so an item that is
				// already away from its cell still moves smoothly.
				var startPosition = i > 0
					? this._positionHelper.GetLocalPosition(moveInfo.Positions[i - 1], this._item.ItemType)
					: this._transform.localPosition;
				// Duration grows with distance in steps of 70 units: a 140-unit segment with
				// _movingDuration 0.1 takes 0.2 s.
				var distance = Vector3.Distance(startPosition, endPosition) / 70f;

				sequence.Append(this._transform
					.DOLocalMove(endPosition, this._movingDuration * distance)
					.SetEase(Ease.Linear));
			}

			sequence.Play();
		}

		public override void Initialize()
		{
			base.Initialize();

			this._transform = this.GetComponent<Transform>();
		}

		#endregion

		#region Private Methods

		private void OnMoveComplete () {

			this._animation.Play("TileFallAnimation");
			this.OnMoveFinished(this._moveInfo);
		}

		private void OnMoveFinished(MoveInfo moveInfo)
		{
			this._movingController.OnItemMoveFinihed(moveInfo);
		}

		#endregion
	}
}
