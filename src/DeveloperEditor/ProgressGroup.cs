/*
 * Developer panel that opens a chosen season and level. Its fields clamp input to 1–22 and 1–20,
 * and the paywall toggle group appears only when level 20 is entered. The open handler erases all
 * PlayerPrefs, reloads user data and passes the parsed values and the paywall toggle to
 * UserDataHolder.CheatOpenLevel, then flashes a checker.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeveloperEditor
{
	public class ProgressGroup : MonoBehaviour
	{
		[SerializeField]
		private InputField _season;

		[SerializeField]
		private InputField _level;

		[SerializeField]
		private Toggle _paywallToggle;

		[SerializeField]
		private GameObject _paywallToggleGroup;

		[SerializeField]
		private GameObject _levelOpenedChecker;

		#region Properties

		private int Season
		{
			// The field text is parsed on every read, so these properties always reflect the
			// current input.
			get { return int.Parse(_season.text); }
		}

		private int Level
		{
			get { return int.Parse(_level.text); }
		}

		#endregion

		#region MonoBehaviour lifecycle

		private void Start()
		{
			_season.onValueChanged = new InputField.OnChangeEvent();
			_season.onValueChanged.AddListener(OnSeasonChanged);

			_level.onValueChanged = new InputField.OnChangeEvent();
			_level.onValueChanged.AddListener(OnLevelChanged);

			_season.text = (22.ToString());
			_level.text = (20.ToString());

			_paywallToggle.Switch(true, true);
		}

		#endregion

		#region Implementation

		private void OnSeasonChanged(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			var value = int.Parse(str);
			value = Mathf.Clamp(value, 1, 22);
			_season.text = value.ToString();
		}

		private void OnLevelChanged(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			var value = int.Parse(str);
			value = Mathf.Clamp(value, 1, 20);
			_level.text = (value.ToString());
			// For example, entering 25 is clamped to 20 and shows the paywall group, while 19
			// hides it.
			_paywallToggleGroup.SetActive(value == 20);
		}

		private void OpenLevelButtonClick()
		{
			// Erasing every PlayerPrefs key before loading makes the cheat start from empty saved
			// data.
			PlayerPrefs.DeleteAll();
			UserDataHolder.LoadUserData();
			UserDataHolder.CheatOpenLevel(Season, Level, isUnlockPaywall:_paywallToggle.IsOn);
			AnimateLevelOpenedChecker();
		}

		private void AnimateLevelOpenedChecker()
		{
			_levelOpenedChecker.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
			_levelOpenedChecker.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(0.4f);
		}

		#endregion

	}
}
