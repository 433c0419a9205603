/*
 * Shows one match-3 task as an icon with a count and, once the count reaches zero, an animated
 * check mark. The count comes from a getter passed in by the panel, so the same icon can show
 * either a total or a remaining count. Setup registers the icon as the task's unknown-mode
 * callback, and each switch re-runs Setup; leaving unknown mode adds a shrink before it and a
 * regrow after it.
 */
using System;
using System.Collections;
using DG.Tweening;
using Match3.Tasks;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;

namespace Scenes.Modules.TasksPanels
{
	public class TaskIcon : MonoBeh
	{
		[SerializeField] protected TextMeshPro _countTextMesh;
		[SerializeField] protected tk2dSprite _iconSprite;
		[SerializeField] protected GameObject _checkGameObject;

		protected Func<CurrentTask, int> _countGetter;

		public CurrentTask CurrentTask { get; private set; }

		public virtual void Setup(CurrentTask currentTask, Func<CurrentTask, int> countGetter)
		{
			_countGetter = countGetter;
			CurrentTask = currentTask;
			_iconSprite.SetSprite(currentTask.GetSpriteName());
			_countTextMesh.text = GetCountString();
			// In unknown mode the count text is hidden, and CheckZero below can only keep it
			// hidden, never show it again.
			_countTextMesh.gameObject.SetActive(!currentTask.IsUnknownMode);

			if ( _checkGameObject != null )
			{
				_checkGameObject.SetActive(false);
			}
			CheckZero(countGetter(CurrentTask));

			// This is an assignment, not +=, so only the icon most recently set up for this task
			// receives unknown-mode changes.
			CurrentTask.OnUnknownModeChanged = UnknownModeChanged;
		}

		public void SetCount(int count)
		{
			// Writes the given number directly instead of going through the getter, and shows the
			// check once the number is 0.
			_countTextMesh.text = count.ToString();
			CheckZero(count);
		}

		protected virtual string GetCountString()
		{
			return _countGetter(CurrentTask).ToString();
		}

		protected virtual void CheckZero(int count)
		{
			bool isZero = count == 0;
			// The text only ever turns off here. For example, a count of 3 leaves it as it was,
			// and a count of 0 hides it.
			_countTextMesh.gameObject.SetActive(_countTextMesh.gameObject.activeSelf && !isZero);
			
			if ( isZero && _checkGameObject != null )
			{
				_checkGameObject.SetActive(true);
				// Starting from scale zero makes the check pop in over 0.3 seconds with an
				// overshoot.
				_checkGameObject.transform.localScale = Vector3.zero;
				_checkGameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);	
			}
		}

		private void UnknownModeChanged(bool value)
		{
			if ( value )
			{
				this.Setup(CurrentTask, _countGetter);
			}
			else
			{
				StartCoroutine(CoSwitchFromUnknownMode());
			}
		}

		private IEnumerator CoSwitchFromUnknownMode()
		{
			// Shrinks x and y to zero over 0.3 seconds and waits that long, then re-runs Setup
			// while the icon is invisible and grows it back.
			gameObject.transform.DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.InBack);
			yield return new WaitForSeconds(0.3f);
			this.Setup(CurrentTask, _countGetter);
			
			gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
		}
	}
}
