/*
 * Plays the extra-moves animation as a coroutine. A tinted background fades in, and a windrose
 * grows and spins, then after 1.3 s flies along a curve to a target windrose while shrinking. When
 * that flight ends, three moves are added to both the live counter and the level's move limit. The
 * background fades out 0.3 s after the flight starts, and the coroutine ends 0.6 s later. This is
 * 2.2 s in all, past the 0.75 s flight.
 */
using System.Collections;
using DailyBonus;
using DG.Tweening;
using Game.Generation;
using Game.Moves;
using UnityEngine;

namespace Game.AdditionalMoves
{
    public class AdditionalMovesAnimationsController : IAdditionalMovesAnimationsController
    {
        /// <summary>
        /// Added both to the moves controller and to the level task's move count, so the two stay
        /// in step.
        /// </summary>
        private const int ADDITIONAL_MOVES_COUNT = 3;

        private readonly AdditionalMovesAnimationsView _view;
        private readonly IMovesController _movesController;
        private readonly IDailyBonusController _dailyBonusController;
        private readonly FieldGenerator _fieldGenerator;

        public AdditionalMovesAnimationsController(AdditionalMovesAnimationsView view, IMovesController movesController, IDailyBonusController dailyBonusController, FieldGenerator fieldGenerator)
        {
            _view = view;
            _movesController = movesController;
            _dailyBonusController = dailyBonusController;
            _fieldGenerator = fieldGenerator;
        }

        public IEnumerator AnimationCoroutine()
        {
            _view.Background.SetActive(true);
            // The tint is set to fully clear so that the fade-in to alpha 0.14 starts from
            // nothing.
            _view.Background.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0));
            _view.Background.TintColorFadeIn(0.2f, new Color(0, 0, 0, 0.14f), Ease.OutCubic);

            _view.Windrose.SetActive(true);
            _view.Windrose.transform.localScale = Vector3.zero.SetZ(1);
            // Scales to 1.3 with an overshoot. The flight later brings it back down to 1.
            _view.Windrose.transform.DOScale(1.3f, 0.6f).SetEase(Ease.OutBack);

            _view.MainWindrose.GetComponent<Animation>().Play("AdditionalMovesMainWindroseAnimation");
            _view.BackWindrose.GetComponent<Animation>().Play("AdditionalMovesBackWindroseAnimation");

            yield return new WaitForSeconds(1.3f);

            // Takes the point halfway between the windrose and the target and pushes it 130 units
            // along x to bend the path. For x values of 0 and 400, the middle point is at x = 330.
            var midPoint = (_view.TargetWindrose.transform.position - (_view.TargetWindrose.transform.position - _view.Windrose.transform.position) / 2).AddX(130);
            // A three-point Catmull-Rom path through the start, the bent middle and the target.
            // OnMoveFinished runs when the path ends, 0.75 s after it starts.
            _view.Windrose.transform.DOPath(new[]
            {
                _view.Windrose.transform.position,
                midPoint,
                _view.TargetWindrose.transform.position
            }, 0.75f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InBack).OnComplete(OnMoveFinished);

            _view.Windrose.transform.DOScale(1f, 0.75f).SetEase(Ease.InBack);

            yield return new WaitForSeconds(0.3f);

            // The fade starts 0.3 s into the 0.75 s flight, so the background clears before the
            // windrose arrives.
            _view.Background.TintColorFadeOut(0.2f, OnFadeFinished);

            yield return new WaitForSeconds(0.6f);
        }

        private void OnMoveFinished()
        {
            _view.Windrose.SetActive(false);
            _view.WindroseExplosion.SetActive(true);
            _movesController.IncreaseMoves(ADDITIONAL_MOVES_COUNT);
            // Keeps the level's move limit in line with the added moves. AnalyticsGameDataFiller
            // reports this value as the move limit.
            _fieldGenerator.LevelData.Task.Moves += ADDITIONAL_MOVES_COUNT;
        }

        private void OnFadeFinished()
        {
            _view.Background.SetActive(false);
        }
    }
}
