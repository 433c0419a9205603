/*
 * Draws one day of the daily bonus strip and sets its state from the controller's current day: a
 * past day shows a check and hides its count, the current day shows its icon, rays, today marker
 * and bright background, and a later day shows the inactive icon. The day label is one-based while
 * days are compared zero-based.
 */
using DailyBonus;
using UnityEngine;
using Zenject;

namespace Windows.DailyBonus
{
	public class DailyBonusNode : MonoBehaviour
	{
		[Inject] private readonly IDailyBonusController _dailyBonusController;

		/// <summary>
		/// Zero-based day this node stands for, set in the scene; the label shows it plus one.
		/// </summary>
		[SerializeField] private int _day;
        [SerializeField] private TextMeshController _countText;
		[SerializeField] private GameObject _check;
		[SerializeField] private GameObject _icon;
		[SerializeField] private GameObject _rays;
		[SerializeField] private TextMeshController _dayText;
		[SerializeField] private GameObject _todayObject;
		[SerializeField] private Color _countOutlineCurrent;
		[SerializeField] private Color _countOutlineDisabled;
		[SerializeField] private tk2dSprite _backgroundSprite;
		[SerializeField] private GameObject _iconInactive;

		public int Day { get { return _day; } }

		public void Initialize()
		{
			bool isCurrect = _dailyBonusController.GetCurrentDay() == Day;

			// e.g. with current day 2, nodes 0 and 1 are passed, node 2 is current and node 3 on
			// are upcoming.
			bool isPassed = _dailyBonusController.GetCurrentDay() > Day;
			var rewardData = _dailyBonusController.GetRewardForDay(_day);

            // The count text and inactive icon are optional and null-checked; the other references
            // are required.
            if (_countText != null)
            {
                _countText.SetText(rewardData.Count.ToString());
            }
			string dayText = string.Format(Language.LanguageController.GetText(LangElement.DailyBonusWindowDay), Day + 1);
			_dayText.SetText(dayText);
			_icon.SetActive(isCurrect);
			

			if (_countText != null)
			{
				_countText.gameObject.SetActive(!isPassed);
				_countText.SetEffectColor(isCurrect ? _countOutlineCurrent : _countOutlineDisabled);
			}
			_dayText.gameObject.SetActive(!isCurrect);
			_todayObject.SetActive(isCurrect);

			_check.SetActive(isPassed);
			_rays.gameObject.SetActive(isCurrect);

			_backgroundSprite.SetSprite(isCurrect ? "bg_prize" : "bg_prize_disabled");
			if (_iconInactive != null)
			{
				// Shown only for days after the current one.
				_iconInactive.gameObject.SetActive(!isCurrect && !isPassed);
			}
		}
	}
}
