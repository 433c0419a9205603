/*
 * Developer panel that hands the number held in an integer field, capped by a serialized maximum,
 * to MovesController.SetMoves when its button handler runs.
 */
using Digger.Moves;
using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	public class MovesSetter : MonoBehaviour
	{

		[Inject] private readonly MovesController _movesController;
		[Inject] private readonly Camera _camera;

		[SerializeField]
		protected IntField _count;

		[SerializeField]
		protected int _maxCount;

		[SerializeField]
		private Canvas _canvas;
		
		private void Start()
		{
			_count.Initialize(0, _maxCount, 0);
			// The canvas draws through the injected camera that the developer tools bind.
			_canvas.worldCamera = _camera;
		}
		
		private void OnGetButtonClick()
		{
			_movesController.SetMoves(_count.GetValue());
		}
	}

}
