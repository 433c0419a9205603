/*
 * Shows all 62 seasons as a vertical scrolling list built from a small pool of reused slots.
 * Initialize registers the ChangeSeason handler, sizes the scroll content, creates the slots and
 * scrolls toward the player's progress season. Update turns the content's height into a whole
 * step. When that step changes, SetStep gives the nine seasons around it to slots and positions
 * them.
 */
using System.Collections.Generic;
using Analytics_Legacy.Main;
using Extensions;
using Models;
using UnityEngine;
using Utils.Extensions;
using Zenject;
using System.Linq;
using Windows_Legacy.SeasonsList.EventHandlers;
using Rewards_Legacy;

namespace Windows_Legacy.SeasonsList
{
    public class SeasonsListWindow : BaseWindow
    {
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly IInstantiator _instantiator;

        [SerializeField] private GameObject _slotPrefab;
        [SerializeField] private Transform _slotsParent;
        [SerializeField] private tk2dUIScrollableArea _scrollableArea;
        [SerializeField] private float _distanceBetweenSlots;
        [SerializeField] private int _slotsNumber;

        private int _minIndex;
        private int _maxIndex;

        private List<SeasonSlot> _slots = new List<SeasonSlot>();
        private int _lastSteps = int.MaxValue;

        public override void Initialize(BaseWindowParams @params)
        {
            // ChangeSeason receives SeasonSlotClicked events only while this window is open,
            // because OnClose removes it.
            EventSubscriptions.Add<ChangeSeason>();

            base.Initialize(@params);

            _mainAnalyticsController.SendSeasonsMapScreenViewEvent();

            _scrollableArea.ContentLength = _distanceBetweenSlots * 61.5f;

            CreateSlots();

            _minIndex = 0;
            _maxIndex = 61;

            var progressPoint = Model.Root.Player.Progress.MainProgress.GetProgressPoint();

            // For progress season 60 or 61 the parent is placed at 0, and for 0 or 1 the scroll
            // value is set to 1. Otherwise, with spacing 100 and season 10, the parent goes to y
            // 5000, which Update reads as step 50.
            if (62 - progressPoint.SeasonNumber < 3)
            {
                _slotsParent.localPosition = Vector3.zero;
            }
            else if (progressPoint.SeasonNumber < 2)
            {
                _scrollableArea.Value = 1f;
            }
            else
            {
                _slotsParent.localPosition = Vector3.zero.SetY(_distanceBetweenSlots * (60 - progressPoint.SeasonNumber));
            }

        }

        public override void OnClose()
        {
            EventSubscriptions.Remove<ChangeSeason>();
            base.OnClose();
        }

        protected override void CloseButtonClick()
        {
            WindowsManager.CloseWindow(WindowType, true, true);
        }

        private void CreateSlots()
        {
            for (int i = 0; i < _slotsNumber; i++)
            {
                var slotObject = _instantiator.InstantiatePrefab(_slotPrefab);
                var slot = slotObject.GetComponent<SeasonSlot>();
                // Setting transform.parent keeps the world scale, so the local scale is reset to
                // one after reparenting.
                slotObject.transform.parent = _slotsParent;
                slotObject.transform.localScale = Vector3.one;

                _slots.Add(slot);
            }
        }

        private void Update()
        {
            if (!IsInitialized)
            {
                return;
            }

            float localPos = _slotsParent.localPosition.y;
            // Both operands are truncated to int, so y 5030 with spacing 100 gives step 50. Moves
            // within one spacing cause no relayout, and the int.MaxValue start forces the first
            // layout.
            int steps = (int) localPos / (int) _distanceBetweenSlots;

            if (_lastSteps == steps)
            {
                return;
            }

            SetStep(steps);
        }

        private void SetStep(int steps)
        {
            _lastSteps = steps;

            var stepsValues = new List<int>();
            // Nine steps around the current one map to seasons 61 minus the step, so step 50 gives
            // seasons 15 down to 7. Near the ends some of these fall outside 0 to 61, and
            // SetSeason hides those slots.
            for (int i = steps - 4; i <= steps + 4; i++)
            {
                stepsValues.Add(i);
            }

            var seasons = new List<int>();
            for (int i = 0; i < stepsValues.Count; i++)
            {
                seasons.Add(_maxIndex - stepsValues[i]);
            }

            var slotsToModify = _slots.Where(slot => !seasons.Contains(slot.Season)).ToList();

            foreach (var slot in slotsToModify)
            {
                // Each reassigned slot takes the first window season that no slot holds yet, and
                // SetSeason updates it at once so the next pick skips that season. First throws if
                // none is left, so _slotsNumber must not exceed nine.
                slot.SetSeason(seasons.First(season => _slots.FirstOrDefault(s => s.Season == season) == null));
            }

            _slots = _slots.OrderBy(slot => slot.Season).ToList();

            for (int i = 0; i < _slots.Count; i++)
            {
                // Season 61 sits at y 0 and each lower season one spacing further down, so parent
                // step n brings season 61 minus n to the parent's origin.
                _slots[i].transform.localPosition = Vector3.zero.SetY(-_distanceBetweenSlots * (_maxIndex - _slots[i].Season));
            }
        }
    }
}
