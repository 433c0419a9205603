/*
 * Developer panel for setting lives and coins. Two input fields clamp whatever is typed into range
 * and write the result back. The click handlers reload user data, apply the entered amount through
 * UserDataHolder cheat calls, then flash a checker object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeveloperEditor
{
	public class BalanceGroup : MonoBehaviour
	{
		#region MonoBehaviour

		private const int MAX_COINS_COUNT = 99999;
		private const int MAX_LIVES_COUNT = 5;

		[SerializeField]
		private InputField _livesInputField;

		[SerializeField]
		private InputField _coinsInputField;

		[SerializeField]
		private GameObject _livesButtonChecker;

		[SerializeField]
		private GameObject _coinsButtonChecker;

		#endregion

		#region MonoBehaviour lifecycle

		private void Start()
		{
			// Assigning a new event drops any listeners set in the Inspector before this handler
			// is added.
			_livesInputField.onValueChanged = new InputField.OnChangeEvent();
			_livesInputField.onValueChanged.AddListener(OnLivesInputFieldChanged);

			_coinsInputField.onValueChanged = new InputField.OnChangeEvent();
			_coinsInputField.onValueChanged.AddListener(OnCoinsInputFieldChanged);

			// Setting the text fires the handlers, so the starting values go through the same
			// clamping.
			_livesInputField.text = MAX_LIVES_COUNT.ToString();
			_coinsInputField.text = ("1000");
		}

		#endregion

		private void OnLivesInputFieldChanged(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			var value = int.Parse(str);
			// For example, typing 9 becomes 5. Writing the text back calls the handler again with
			// 5, which then stays unchanged.
			value = Mathf.Clamp(value, 0, MAX_LIVES_COUNT);
			_livesInputField.text = value.ToString();
		}

		private void OnCoinsInputFieldChanged(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			var value = int.Parse(str);
			// For example, 123456 becomes 99999.
			value = Mathf.Clamp(value, 0, MAX_COINS_COUNT);
			_coinsInputField.text = value.ToString();
		}

		private void CoinsButtonOnClick()
		{
			// User data is loaded first, so the cheat is applied to freshly loaded data.
			UserDataHolder.LoadUserData();
			UserDataHolder.CheatCoins(int.Parse(_coinsInputField.text));
			AnimateButtonChecker(_coinsButtonChecker);
		}

		private void LivesButtonOnClick()
		{
			UserDataHolder.LoadUserData();
			UserDataHolder.CheatLives(int.Parse(_livesInputField.text));
			AnimateButtonChecker(_livesButtonChecker);
		}

		private void AnimateButtonChecker(GameObject obj)
		{
			obj.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
			// The checker grows to full size over 0.2 s, then shrinks after a 0.4 s delay and is
			// gone at 0.6 s.
			obj.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(0.4f);
		}
	}
}
