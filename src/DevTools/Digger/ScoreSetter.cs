/*
 * Developer panel that hands the number held in an integer field, capped by a serialized maximum,
 * to ScoreController.SetScore when its button handler runs.
 */
using Digger.Moves;
using Digger.Score;
using UnityEngine;
using Zenject;

namespace DevTools.Digger
{
	public class ScoreSetter : MonoBehaviour
	{
		[Inject] private readonly ScoreController _scoreController;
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
			// The canvas draws through the injected camera, as the moves panel does.
			_canvas.worldCamera = _camera;
		}

		private void OnGetButtonClick()
		{
			_scoreController.SetScore(_count.GetValue());
		}
	}
}
