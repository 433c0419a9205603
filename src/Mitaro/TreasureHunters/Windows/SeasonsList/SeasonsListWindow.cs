/*
 * Lists seasons in a scrollable window that reuses a fixed pool of slots instead of creating one
 * slot per season. Initialize registers the ChangeSeason handler, sets the content length, builds
 * the pool and scrolls near the last opened season. Each frame, Update turns the parent's vertical
 * offset into a step count. When that count changes, SetStep reassigns the slots to the nine
 * seasons around the step and repositions them. OnClose removes the handler.
 */
using UnityEngine;
using Zenject;
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Analytics.Main;
using System.Linq;
using Mitaro.TreasureHunters.Windows.SeasonsList.EventHandlers;

namespace Mitaro.TreasureHunters.Windows.SeasonsList
{
	public class SeasonsListWindow : BaseWindow
    {
        [Inject]
		private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject]
		private readonly IInstantiator _instantiator;

        [SerializeField]
        private GameObject _slotPrefab;
        [SerializeField]
		private Transform _slotsParent;
		[SerializeField]
		private tk2dUIScrollableArea _scrollableArea;
		[SerializeField]
		private float _distanceBetweenSlots;
		[SerializeField]
		private int _slotsNumber;

		private int _minIndex;
		private int _maxIndex;

		private List<SeasonSlot> _slots = new List<SeasonSlot>();
		/// <summary>
		/// int.MaxValue can never equal a computed step, so the first initialized Update always
		/// calls SetStep.
		/// </summary>
		private int _lastSteps = int.MaxValue;

		public override void Initialize(BaseWindowParams @params)
		{
			// Kept in step with the Remove in OnClose, so slot clicks are handled only while this
			// window is open.
			EventSubscriptions.Add<ChangeSeason>();
			base.Initialize(@params);
			_mainAnalyticsController.SendSeasonsMapScreenViewEvent();
			_scrollableArea.ContentLength = _distanceBetweenSlots * 48.5f;
			CreateSlots();
			_minIndex = 0;
			_maxIndex = 48;
			var lastOpenedSeason = UserDataHolder.GetOpenedLevel().OpenedSeason;
			// If fewer than three seasons remain after the opened one, the parent stays at zero.
			// If the opened season is below 2, the area value is set to 1. Otherwise the parent is
			// offset by 47 minus the opened season, so season 10 gives 37 slot distances.
			if (49 - lastOpenedSeason < 3)
			{
				_slotsParent.localPosition = Vector3.zero;
				return;
			}
			else if(lastOpenedSeason < 2)
			{
				_scrollableArea.Value = 1;
			}
			else
			{
				_slotsParent.localPosition = Vector3.zero.SetY(_distanceBetweenSlots * (47 - lastOpenedSeason));
			}
		}

		public override void OnClose()
		{
			EventSubscriptions.Remove<ChangeSeason>();
			base.OnClose();
		}

		protected override void CloseButtonClick()
		{
			_windowsController.CloseWindow (WindowType, true, true);
		}

		private void CreateSlots()
		{
			for (var i = 0; i < _slotsNumber; i++)
			{
				var slotGO = _instantiator.InstantiatePrefab(_slotPrefab);
				var slot = slotGO.GetComponent<SeasonSlot>();

				slotGO.transform.parent = _slotsParent;
				_slots.Add(slot);
			}
		}

		private void Update()
		{
			if (!IsInitialized)
				return;

			var localY = _slotsParent.localPosition.y;
				
			// Both values are truncated to int before dividing: a y of 250.7 with a distance of
			// 100 gives step 2.
			var steps = (int)localY / (int)_distanceBetweenSlots;

			if (_lastSteps == steps)
				return;

			SetStep(steps);
		}

		private void SetStep(int steps)
		{
			_lastSteps = steps;
			var stepsList = new List<int>();
			// The nine steps around the current one map to seasons 48 minus each step, so step 2
			// covers seasons 50 down to 42. SetSeason hides any season outside 0 to 48.
			for (var i = steps - 4; i <= steps + 4; i++)
			{
				stepsList.Add(i);
			}

			var seasons = new List<int>();
			for (var i = 0; i < stepsList.Count; i++)
			{
				seasons.Add(_maxIndex - stepsList[i]);
			}

			var objetsToMove = _slots.Where(slot => !seasons.Contains(slot.Season)).ToList();

			foreach (var obj in objetsToMove)
			{
				// Each slot without a wanted season takes the first wanted season that no slot
				// holds yet. First throws when no free season remains, which cannot happen while
				// the pool has at most nine slots.
				obj.SetSeason(seasons.First(season => _slots.FirstOrDefault(s => s.Season == season) == null));
			}

			_slots = _slots.OrderBy(slot => slot.Season).ToList();

			for (int i = 0; i < _slots.Count; i++)
			{
				// Higher seasons sit higher: y is minus the distance times (48 minus the season),
				// so season 48 sits at zero.
				_slots[i].transform.localPosition = Vector3.zero.SetY(-_distanceBetweenSlots * (_maxIndex - _slots[i].Season));
			}
		}
    }
}
