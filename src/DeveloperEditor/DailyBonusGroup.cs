/*
 * Developer panel field for a daily bonus day. Typed values are clamped and written back, starting
 * at 1. A checker animation matches the other developer groups.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeveloperEditor
{
	public class DailyBonusGroup : MonoBehaviour
	{
		#region Properties

		private const int MAX_DAY_COUNT = 7;

		[SerializeField]
		private InputField _dailyBonusInputField;

		[SerializeField]
		private GameObject _dailyBonusButtonChecker;

		#endregion

		private void Start()
		{
			_dailyBonusInputField.onValueChanged = new InputField.OnChangeEvent();
			_dailyBonusInputField.onValueChanged.AddListener(OnDailyBonusInputFieldChanged);

			_dailyBonusInputField.text = ("1");
		}

		private void OnDailyBonusInputFieldChanged(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			var value = int.Parse(str);
			// The range starts at 1, so 0 becomes 1 and 9 becomes 7.
			value = Mathf.Clamp(value, 1, MAX_DAY_COUNT);
			_dailyBonusInputField.text = value.ToString();
		}

		private void DailyBonusButtonOnClick()
		{
		}

		private void AnimateButtonChecker(GameObject obj)
		{
			obj.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
			obj.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(0.4f);
		}
	}
}
