/*
 * Draws one day of the daily bonus track by comparing its zero-based day index with the
 * controller's current day. From that it shows the day as today, already claimed or still ahead,
 * setting the reward count, labels, check mark, rays, icons and background to match.
 */
using DailyBonus;
using Languages;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.DailyBonus
{
    public class DailyBonusNode : MonoBehaviour
    {
        [Inject]
        private readonly IDailyBonusController _dailyBonusController;
        /// <summary>
        /// The index is zero-based: Initialize shows Day + 1, so a node with _day 0 is labelled as
        /// the first day.
        /// </summary>
        public int Day => _day;
        [SerializeField]
        private int _day;
        [SerializeField] 
        private TextMeshController _countText;
        [SerializeField] 
        private GameObject _check;
        [SerializeField]
        private GameObject _icon;
        [SerializeField]
        private GameObject _rays;
        [SerializeField] 
        private TextMeshController _dayText;
        [SerializeField] 
        private GameObject _todayObject;
        [SerializeField] 
        private Color _countOutlineCurrent;
        [SerializeField] 
        private Color _countOutlineDisabled;
        [SerializeField] 
        private tk2dSprite _backgroundSprite;
        [SerializeField] private GameObject _iconInactive;
    
    
        public void Initialize()
        {
            // Example: with current day 2, node 2 is current, nodes 0 and 1 are complete, and node
            // 3 and later are neither.
            var isCurrent = _dailyBonusController.GetCurrentDay() == Day;
            var isComplete = _dailyBonusController.GetCurrentDay() > Day;

            var reward = _dailyBonusController.GetRewardForDay(_day);
        
            // The count text is optional and is null-checked wherever it is used.
            if (_countText != null)
            {
                _countText.SetText(reward.Count.ToString());
            }
        
            var dayNumber = string.Format(Localization.GetText(LocalizationStringId.DailyBonusWindowDay), Day + 1);
            _dayText.SetText(dayNumber); 
        
            _icon.SetActive(isCurrent);
        
            if (_countText != null)
            {
                // Claimed days hide their count; the outline colour marks only the current day.
                _countText.gameObject.SetActive(!isComplete);   
                _countText.SetEffectColor(isCurrent ? _countOutlineCurrent : _countOutlineDisabled);
            }
        
            _dayText.gameObject.SetActive(!isCurrent);
            _todayObject.SetActive(isCurrent);
            _check.SetActive(isComplete);
            _rays.gameObject.SetActive(isCurrent);
            _backgroundSprite.SetSprite(isCurrent ? "bg_prize" : "bg_prize_disabled");

            if (_iconInactive != null)
            {
                // The inactive icon appears only on days that are still ahead, meaning neither
                // current nor complete.
                _iconInactive.gameObject.SetActive(!isCurrent && !isComplete);
            }
        }
    }
}
