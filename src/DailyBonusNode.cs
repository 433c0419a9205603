/*
 * Draws one day's cell of a daily bonus strip. Initialize compares the serialized day index with
 * the controller's current day to pick one of three states: today, past or upcoming. It then fills
 * the reward count and the localized day label, and toggles the icons, rays, check mark, outline
 * colour and background sprite for that state. The count text and the inactive icon are optional
 * references and are skipped when unassigned.
 */
using Effects;
using UnityEngine;
using Zenject;

public class DailyBonusNode : MonoBehaviour
{
    [Inject]
    private readonly IDailyBonusController _dailyBonusController;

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

    [SerializeField]
    private GameObject _iconInactive;

    public int Day => _day;

    public void Initialize()
    {
        // Equal means today and a larger current day means a past day; otherwise the day is
        // upcoming. For example, current day 2 with _day 1 is a past day, so the check shows and
        // the count hides.
        var currentDay   = _dailyBonusController.GetCurrentDay() == Day;
        var inactiveIcon = _dailyBonusController.GetCurrentDay() > Day;
        var rewardData   = _dailyBonusController.GetRewardForDay(_day);
        if (_countText != null)
        {
            _countText.SetText(rewardData.Count.ToString());
        }

        // _day is zero-based, so day 0 is shown as 1 in the label.
        var dayText = string.Format(LanguageController.GetText(LangElement.DailyBonusWindowDay), _day + 1);
        _dayText.SetText(dayText);

        _icon.SetActive(currentDay);
        if (_countText != null)
        {
            _countText.gameObject.SetActive(!inactiveIcon);
            _countText.SetEffectColor(currentDay ? _countOutlineCurrent : _countOutlineDisabled);
        }
        // Today's cell shows _todayObject in place of the day label.
        _dayText.gameObject.SetActive(!currentDay);
        _todayObject.SetActive(currentDay);
        _check.SetActive(inactiveIcon);
        _rays.gameObject.SetActive(currentDay);
        _backgroundSprite.SetSprite((currentDay ? "bg_prize" : "bg_prize_disabled"));
        if (_iconInactive != null)
        {
            // The inactive icon shows only for upcoming days.
            _iconInactive.gameObject.SetActive(!currentDay && !inactiveIcon);
        }
    }
}
