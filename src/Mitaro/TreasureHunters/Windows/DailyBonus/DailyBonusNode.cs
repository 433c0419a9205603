/*
 * Shows one day cell of the daily bonus window by comparing its inspector-set day with the
 * controller's current day. The cell takes one of three states. Past shows a check mark and hides
 * the count; current shows the icon, rays, today marker, highlighted background and outline;
 * future shows the inactive icon and the count with a disabled outline. The count text and the
 * inactive icon are optional and skipped when unset.
 */
using Mitaro.TreasureHunters.DailyBonus;
using Mitaro.TreasureHunters.Language;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.DailyBonus
{
    public class DailyBonusNode : MonoBehaviour
    {
        #region Inject

        [Inject] private readonly IDailyBonusController _dailyBonusController;

        #endregion

        /// <summary>
        /// Zero-based: day 0 is displayed as day 1.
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

        public int Day
        {
            get { return _day; }
        }
        
        public void Initialize()
        {
            // For example, with the current day at 2, day 0 is past, day 2 is current and day 4 is
            // future.
            bool isCurrent = _dailyBonusController.GetCurrentDay() == Day;
            bool isPast = _dailyBonusController.GetCurrentDay() > Day;
            DailyBonusRewardData reward = _dailyBonusController.GetRewardForDay(_day);
            if (_countText != null)
            {
                _countText.SetText(reward.Count.ToString());
            }
            string dayText = string.Format(LanguageController.GetText(LangElement.DailyBonusWindowDay), _day + 1);
            _dayText.SetText(dayText);
            _icon.SetActive(isCurrent);
            if (_countText != null)
            {
                _countText.gameObject.SetActive(!isPast);
                _countText.SetEffectColor(isCurrent ? _countOutlineCurrent : _countOutlineDisabled);
            }
            // The day label is hidden only on the current cell, where the today object takes its
            // place.
            _dayText.gameObject.SetActive(!isCurrent);
            _todayObject.SetActive(isCurrent);
            _check.SetActive(isPast);
            _rays.gameObject.SetActive(isCurrent);
            _backgroundSprite.SetSprite(isCurrent ? "bg_prize" : "bg_prize_disabled");
            if (_iconInactive != null)
            {
                _iconInactive.gameObject.SetActive(!isCurrent && !isPast);
            }
        }
    }
}
