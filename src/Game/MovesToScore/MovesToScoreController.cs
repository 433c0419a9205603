/*
 * Turns leftover moves into score at the end of a level. AddPointsForMoves stores a callback and
 * runs a coroutine on the view. The coroutine creates one windrose and one explosion per remaining
 * move. It then launches the windroses one every 0.2 s toward random points, awarding points and
 * ticking the shown count down each time. It calls back 0.4 s after the last launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Moves;
using Game.Score;
using Game.Score.Events;
using Scenes.Events;
using UnityEngine;

namespace Game.MovesToScore {
	public class MovesToScoreController : IMovesToScoreController{
		private readonly MovesToScoreView _view;
		private readonly IMovesController _movesController;
		private readonly IScoreController _scoreController;

		private Action _callback;


		public MovesToScoreController(MovesToScoreView view, IMovesController movesController, IScoreController scoreController)
		{
			_view = view;
			_movesController = movesController;
			_scoreController = scoreController;
		}


		public void AddPointsForMoves(Action callback) {
			_callback = callback;

			_view.StartCoroutine(AddPointsCoroutine());
		}

		private IEnumerator AddPointsCoroutine() {
            // With zero moves, no sound plays and the coroutine simply waits 0.4 s before calling
            // back.
            if (_movesController.RemainingMoves > 0) {
                Sound.SoundPlayer.Play(Sound.SoundType.LevelWinFireworks);
            }

            List<GameObject> objects = new List<GameObject>();
            List<GameObject> explosions = new List<GameObject>();
            // Everything is created up front. RemainingMoves stays fixed through both loops,
            // because FakeDecreaseMoves only edits the text.
            for (int i = 0; i < _movesController.RemainingMoves; i++) {
                objects.Add(MonoBehaviour.Instantiate(_view.WindRosePrefab));
                explosions.Add(MonoBehaviour.Instantiate(_view.ExplosionPrefab));
            }
		    
            for (int i = 0; i < objects.Count; i++) {
                GameObject obj = objects[i];
		        Sound.SoundPlayer.Play(Sound.SoundType.MovesFlightStart);
		        
                obj.SetActive(true);
                obj.transform.position = _view.InstancePositionObject.transform.position;
                obj.transform.localRotation = _view.InstancePositionObject.transform.localRotation;
                obj.transform.parent = _view.Parent.transform;

                MovesToScoreWindrose windRose = obj.GetComponent<MovesToScoreWindrose>();
                // The int overload of Range is used, so each offset is a whole number from -200 to
                // 199. It is applied as a local position under Parent.
                Vector3 targetPosition = new Vector3(GameRandom.Range(-200, 200), GameRandom.Range(-200, 200), 0);

                windRose.Move(targetPosition, null, explosions[i]);

                _scoreController.AddPointsForMove();
                _movesController.FakeDecreaseMoves();
                yield return new WaitForSeconds(.2f);
            }

            yield return new WaitForSeconds(.4f);            
            // The stored callback is invoked directly, so AddPointsForMoves needs a non-null one.
            _callback();
        }
	}
}
