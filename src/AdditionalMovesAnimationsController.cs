/*
 * Runs a coroutine that fades in a dark backdrop, pops a windrose in with a scale tween and two
 * animation clips, then flies it along a curved path to a target while shrinking it. When the
 * flight ends, OnMoveFinished hides the windrose, shows an explosion object and adds three moves
 * both to the moves controller and to the current level's task. The backdrop fades out during the
 * flight and is deactivated only in the fade-out callback.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class AdditionalMovesAnimationsController : IAdditionalMovesAnimationsController
{
	private const int ADDITIONAL_MOVES_COUNT = 3;

	private readonly AdditionalMovesAnimationsView _view;
	private readonly IMovesController _movesController;
	private readonly IDailyBonusController _dailyBonusController;
	private readonly FieldGenerator _fieldGenerator;

	public AdditionalMovesAnimationsController(AdditionalMovesAnimationsView view, IMovesController movesController,
		IDailyBonusController dailyBonusController, FieldGenerator fieldGenerator)
	{
		_view = view;
		_movesController = movesController;
		_dailyBonusController = dailyBonusController;
		_fieldGenerator = fieldGenerator;
	}

	public IEnumerator AnimationCoroutine()
	{
		_view.Background.SetActive(true);
		// The tint alpha is reset to zero first, so each run fades in from fully transparent to
		// 0.14 alpha.
		_view.Background.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0f, 0f, 0f, 0f));
		FadeController.BackgroundFadeIn(_view.Background, 0.2f, new Color(0f, 0f, 0f, 0.14f), Ease.OutCubic);

		_view.Windrose.SetActive(true);
		_view.Windrose.transform.localScale = Vector3.zero.SetZ(1f);
		_view.Windrose.transform.DOScale(1.3f, 0.6f).SetEase(Ease.OutBack);
		_view.MainWindrose.GetComponent<Animation>().Play("AdditionalMovesMainWindroseAnimation");
		_view.BackWindrose.GetComponent<Animation>().Play("AdditionalMovesBackWindroseAnimation");
		// The windrose stays in place for 1.3 s, covering the 0.6 s pop-in, before it starts to
		// fly.
		yield return new WaitForSeconds(1.3f);

		// The path's middle point lies halfway between windrose and target and is then moved 130
		// units along X, so the Catmull-Rom curve bows sideways. For example, with the windrose at
		// (0,0) and the target at (0,400), the middle point is (0,200) and becomes (130,200).
		var midPoint = _view.TargetWindrose.transform.position -
					   (_view.TargetWindrose.transform.position - _view.Windrose.transform.position) / 2;
		midPoint = midPoint.AddX(130);
		// The coroutine does not wait for this tween. It waits 0.3 s plus 0.6 s, which is 0.9 s,
		// so OnMoveFinished, due at 0.75 s, normally fires before the coroutine ends.
		_view.Windrose.transform.DOPath(
			new[] { _view.Windrose.transform.position, midPoint, _view.TargetWindrose.transform.position }, 0.75f,
			PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.InBack).OnComplete(OnMoveFinished);
		_view.Windrose.transform.DOScale(1f, 0.75f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.3f);

		// The fade-out starts 0.3 s into the flight. The background object is switched off only in
		// OnFadeFinished.
		FadeController.BackgroundFadeOut(_view.Background, 0.2f, OnFadeFinished);
		yield return new WaitForSeconds(0.6f);
	}

	private void OnMoveFinished()
	{
		_view.Windrose.SetActive(false);
		_view.WindroseExplosion.SetActive(true);
		// Both lines add three moves: the literal here and ADDITIONAL_MOVES_COUNT below must stay
		// equal.
		_movesController.IncreaseMoves(3);
		_fieldGenerator.LevelData.Task.Moves += ADDITIONAL_MOVES_COUNT;
	}

	private void OnFadeFinished()
	{
		_view.Background.SetActive(false);
	}
}
