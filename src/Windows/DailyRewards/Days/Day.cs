/*
 * Sets one calendar cell's look from its zero-based index and the current day. Past days show a
 * check. The current day shows the glow, the active image, the today marker and the prize
 * background. Future days show the inactive image.
 */
using Localizations;
using UnityEngine;
using Utils;

namespace Windows.DailyRewards.Days
{
    public class Day : MonoBeh
    {
        [SerializeField] private LocalizedText _dayLocalizedText = default;
        [SerializeField] private GameObject _glowGameObject = default;
        [SerializeField] private GameObject _activeImageGameObject = default;
        [SerializeField] private GameObject _inactiveImageGameObject = default;
        [SerializeField] private GameObject _todayGameObject = default;
        [SerializeField] private GameObject _checkGameObject = default;
        [SerializeField] private tk2dSprite _backgroundSprite = default;
        [SerializeField] private GameObject _countGameObject = default;

        public void Setup(int day, int currentDay)
        {
            // Labels are one-based, so index 0 shows 1.
            _dayLocalizedText.SetParams(day + 1);
            _glowGameObject.SetActive(day == currentDay);
            _activeImageGameObject.gameObject.SetActive(day == currentDay);
            // May be unassigned; the null check skips it.
            if (_inactiveImageGameObject != null)
            {
                _inactiveImageGameObject.gameObject.SetActive(day > currentDay);
            }
            _todayGameObject.SetActive(day == currentDay);
            _dayLocalizedText.gameObject.SetActive(day != currentDay);
            _checkGameObject.SetActive(day < currentDay);
            _backgroundSprite.SetSprite(day == currentDay ? "bg_prize" : "bg_prize_disabled");

            // Example with currentDay 2: cells 0 and 1 get checks and hidden counts, cell 2 is
            // highlighted with its label hidden, and cells from 3 on show the inactive image. The
            // count object is only hidden here, never shown.
            if (_countGameObject != null && day < currentDay)
            {
                _countGameObject.SetActive(false);
            }
        }
    }
}
