/*
 * Animates the windrose shown with the moves counter. Update spins the main and back layers in
 * opposite directions while IsAnimating is set. StartAnimation also starts a pulse loop on all
 * three layers.
 */
using DG.Tweening;
using UnityEngine;

public class MovesAnimator : MonoBehaviour
{
	[SerializeField] private Transform _windroseMain;
	[SerializeField] private Transform _windroseBack;
	[SerializeField] private Transform _windroseFlare;

	/// <summary>
	/// Degrees per second about the z axis; the back layer turns at the same rate the other way.
	/// </summary>
	private static Vector3 MAIN_ROTATION_VECTOR = new Vector3(0f, 0f, -20f);
	private static Vector3 BACK_ROTATION_VECTOR = new Vector3(0f, 0f, 20f);

	public bool IsAnimating { get; set; }

	public void StartAnimation()
	{
		IsAnimating = true;
		ScaleAnimation();
	}
	
	private void Update()
	{
		// Clearing IsAnimating stops only the rotation. The scale loop keeps rescheduling itself.
		if (!IsAnimating)
		{
			return;
		}

		_windroseMain.Rotate(MAIN_ROTATION_VECTOR * Time.deltaTime);
		_windroseBack.Rotate(BACK_ROTATION_VECTOR * Time.deltaTime);
	}

	/// <summary>
	/// Each pulse grows to 1.1 in 0.3s, then returns to 1 over 0.6s after a 0.3s delay, so one
	/// cycle lasts 0.9s. The flare's OnComplete starts the next cycle.
	/// </summary>
	private void ScaleAnimation()
	{
		_windroseBack.DOScale(1.1f, 0.3f);
		_windroseBack.DOScale(1f, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);
		
		_windroseMain.DOScale(1.1f, 0.3f);
		_windroseMain.DOScale(1f, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic);
		
		_windroseFlare.DOScale(1.1f, 0.3f);
		_windroseFlare.DOScale(1f, 0.6f).SetDelay(0.3f).SetEase(Ease.OutCubic).OnComplete(ScaleAnimation);
	}
}
