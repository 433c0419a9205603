/*
 * Turns leftover moves into score at the end of a level. For each pass of a coroutine run on the
 * view, it spawns a wind-rose effect that flies to a random offset, plays a sound, adds move
 * points and lowers the displayed move counter. Passes are 0.2 seconds apart. After a final
 * 0.4-second pause it invokes the stored callback.
 */
using PZ;
using System;
using System.Collections;
using UnityEngine;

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
        // RemainingMoves is read again on each pass, after FakeDecreaseMoves has run on the
        // previous one.
        for (int i = 0; i < _movesController.RemainingMoves; i++)
        {
            GameObject instance = GameObject.Instantiate(_view.WindRosePrefab);
            instance.transform.position = _view.InstancePositionObject.transform.position;
            instance.transform.localRotation = _view.InstancePositionObject.transform.localRotation;
            instance.transform.parent = _view.Parent.transform;
            MovesToScoreWindrose windRose = instance.GetComponent<MovesToScoreWindrose>();
            // The target is a random local offset of up to 200 units on each axis. The effect is
            // given no callback.
            Vector3 targetPosition = new Vector3(UnityEngine.Random.Range(-200,200),UnityEngine.Random.Range(-200,200),0);
            windRose.Move(targetPosition, null);
            SoundController.Play(SoundType.FreeMoveToScore);
            _scoreController.AddPointsForMove();
            _movesController.FakeDecreaseMoves();
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.4f);
        _callback.Invoke();
    }
}
