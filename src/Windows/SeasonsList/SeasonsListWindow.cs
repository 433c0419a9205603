/*
 * Shows the seasons list as a scrolling column that reuses a small pool of slots. Initialize
 * registers the ChangeSeason handler, sizes the scroll content, creates the pool and places the
 * content near the player's opened season. Each frame, Update turns the content's y position into
 * a step count. When that count changes, SetStep gives out-of-view slots the seasons now in view
 * and repositions all slots. OnClose removes the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using Analytics.Main;
using UnityEngine;
using Windows.SeasonsList.EventHandlers;
using Zenject;

namespace Windows.SeasonsList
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

        private List<SeasonSlot> _slots = new List<SeasonSlot>();

        private int _minIndex;
        private int _maxIndex;

        /// <summary>
        /// int.MaxValue never matches a real step count, so the first Update always lays the slots
        /// out.
        /// </summary>
        private int _lastSteps = int.MaxValue;

        public override void Initialize(BaseWindowParams @params)
        {
            EventSubscriptions.Add<ChangeSeason>();
            
            base.Initialize(@params);

            _mainAnalyticsController.SendSeasonsMapScreenViewEvent();
            _scrollableArea.ContentLength = _distanceBetweenSlots * 50.5f;


            CreateSlots();

            _minIndex = 0;
            _maxIndex = 50;
            
            int openedSeason = UserDataHolder.GetOpenedLevel().OpenedSeason;
            
            // Near the last seasons the content stays at the origin, and for opened season 0 or 1
            // the scroll value is set to 1. Otherwise the content is raised: with a whole-number
            // spacing, opened season 10 gives y = 39 spacings, so Update's step is 39 and the
            // slots show seasons 7 to 15.
            if (51 - openedSeason < 3)
            {
                _slotsParent.localPosition = Vector3.zero;
            }
            else
            {
                if (openedSeason < 2)
                    _scrollableArea.Value = 1;
                else                  
                    _slotsParent.localPosition = Vector3.zero.SetY((49 - openedSeason) * _distanceBetweenSlots);
            }
        }

        public override void OnClose()
        {
            EventSubscriptions.Remove<ChangeSeason>();
            
            base.OnClose();
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);    
        }

        private void CreateSlots()
        {
            for (int i = 0; i < _slotsNumber; i++)
            {
                GameObject go = _instantiator.InstantiatePrefab(_slotPrefab);
                SeasonSlot slot = go.GetComponent<SeasonSlot>();
                
                go.transform.parent = _slotsParent;
                
                _slots.Add(slot);
            }
        }

        private void Update()
        {
            if (!IsInitialized)
            {
                return;
            }
            
            float y = _slotsParent.localPosition.y;
            // Both values are cut to int before dividing: y 350 with spacing 100 gives step 3.
            int steps = (int)y / (int)_distanceBetweenSlots;
            
            if (_lastSteps == steps)
            {
                return;
            }

            SetStep(steps);
        }

        private void SetStep(int steps)
        {
            _lastSteps = steps;
            
            var fromTo = new List<int>();
            
            // The view spans nine steps and season = 50 - step, so step 3 covers seasons 51 down
            // to 43; any index past 50 or below 0 hides its slot.
            for (int s = steps - 4; s <= steps + 4; s++)
            {
                fromTo.Add(s);
            }

            var seasons = new List<int>();

            for (int s = 0; s < fromTo.Count; s++)
            {
                seasons.Add(_maxIndex - fromTo[s]);
            }
            
            // Each out-of-view slot takes the first listed season that no slot holds yet.
            // SetSeason updates the slot before the next search, so no season is given out twice.
            // First throws when nothing is free, so the pool must not exceed nine slots.
            List<SeasonSlot> outSlots = _slots.Where(slot => !seasons.Contains(slot.Season)).ToList();
            
            foreach (SeasonSlot slot in outSlots)
            {
                slot.SetSeason(seasons.First(season => _slots.FirstOrDefault(s => s.Season == season) == null));
            }

            _slots = _slots.OrderBy(slot => slot.Season).ToList();

            for (int i = 0; i < _slots.Count; i++)
            {
                // Season 50 sits at y 0 and each lower season sits one spacing further down.
                _slots[i].transform.localPosition = Vector3.zero.SetY(-_distanceBetweenSlots * (_maxIndex - _slots[i].Season));
            }
        }
    }
}
