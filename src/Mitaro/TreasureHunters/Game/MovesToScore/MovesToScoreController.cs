/*
 * Turns the moves left at level end into points with an animation. A coroutine, started on the
 * view because coroutines need a MonoBehaviour, launches one flying windrose per remaining move
 * every 0.2 s, adding points and lowering the shown move count on each launch. It calls the stored
 * callback 0.4 s after the last launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Moves;
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.MovesToScore
{
    public class MovesToScoreController : IMovesToScoreController 
    {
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

        public void AddPointsForMoves(Action callback)
        {
            _callback = callback;
            _view.StartCoroutine(AddPointsCoroutine());
        }

        private IEnumerator AddPointsCoroutine()
        {
            if (_movesController.RemainingMoves > 0) SoundController.Play(SoundType.LevelWinFireworks);
            var objects = new List<GameObject>();
            var explosions = new List<GameObject>();
            // Everything is instantiated first. The launch loop then uses objects.Count, not
            // RemainingMoves, because FakeDecreaseMoves lowers RemainingMoves on each pass.
            for (int i = 0; i < _movesController.RemainingMoves; i++)
            {
                objects.Add(GameObject.Instantiate(_view.WindRosePrefab));
                explosions.Add(GameObject.Instantiate(_view.ExplosionPrefab));
            }

            for (int i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                SoundController.Play(SoundType.MovesFlightStart);
                obj.SetActive(true);
                obj.transform.position = _view.InstancePositionObject.transform.position;
                obj.transform.localRotation = _view.InstancePositionObject.transform.localRotation;
                // Assigning transform.parent keeps the world position just set, so the flight
                // starts at the spawn object.
                obj.transform.parent = _view.Parent.transform;
                var windRose = obj.GetComponent<MovesToScoreWindrose>();
                // Integer Range excludes its max, so each target coordinate falls in -200..199
                // with z at 0, drawn from the shared GameRandom sequence.
                var targetPosition = new Vector3(GameRandom.Range(-200, 200), GameRandom.Range(-200, 200));
                windRose.Move(targetPosition, null, explosions[i]);

                _scoreController.AddPointsForMove();
                _movesController.FakeDecreaseMoves();
                // Example: with 3 moves left, launches happen at 0, 0.2 and 0.4 s and the callback
                // runs near 1.0 s. With none, no sound plays and the callback runs after 0.4 s.
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.4f);
            _callback();
        }
    }
}
