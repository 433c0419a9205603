/*
 * Plays a hint by bouncing the _content transform. StartHint launches a looping coroutine that
 * lifts the content 10 units over 0.2 s, drops it back with a bounce, then waits before repeating.
 * StopHint ends the loop, kills any running tween and snaps the content back to the origin. A
 * second StartHint while hinting is ignored.
 */
namespace Game
{
	using System.Collections;
	using DG.Tweening;
	using UnityEngine;

	public class DefaultHintComponent : MonoBehaviour, IHintComponent
	{
		#region Private Fields

		[SerializeField]
		private Transform _content;

		/// <summary>
		/// Set by the coroutine on its first step and cleared by StopHint; it guards against
		/// stacking a second loop.
		/// </summary>
		private bool _isHinting;

		private Tweener _hintTweener;

		private Coroutine _hintCoroutine;

		#endregion

		#region Public Methods

		public void StartHint()
		{
			if (this._isHinting)
			{
				return;
			}

			this._hintCoroutine = this.StartCoroutine(this.AnimateHintCoroutine());
		}

		public void StopHint()
		{
			this._isHinting = false;

			if (this._hintCoroutine != null)
			{
				this.StopCoroutine(this._hintCoroutine);
			}

			if (this._hintTweener != null)
			{
				// Killing without completing leaves the content wherever the tween was, so the
				// reset below is what puts it back at zero.
				this._hintTweener.Kill(false);
			}

			this._content.transform.localPosition = Vector3.zero;
		}

		#endregion

		#region Private Methods

		private IEnumerator AnimateHintCoroutine()
		{
			this._isHinting = true;

			while (this._isHinting)
			{
				this._hintTweener = this._content.DOLocalMove(Vector3.zero.AddY(10f), 0.2f);
				// Each cycle lasts 1.9 s: 0.2 s rising, then 1.7 s covering the 0.2 s bounce down
				// and a pause.
				yield return new WaitForSeconds(0.2f);
				this._hintTweener = this._content.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.OutBounce);
				yield return new WaitForSeconds(1.7f);
			}
		}

		#endregion
	}
}
