/*
 * Stacks the visible anchor buttons vertically and refreshes their states when temporal offer data
 * changes. Awake routes each button's OnStateChanged to UpdatePositions, so enabling or disabling
 * a button lays out the group again.
 */
using System.Collections.Generic;
using TemporalOffers;
using UnityEngine;
using Zenject;

namespace Map
{
    public class AnchorButtonsGroup : MonoBehaviour
    {
        [Inject]
        private readonly ITemporalOffersController _temporalOffersController;

        [SerializeField]
        private float _offset;

        [SerializeField]
        private List<BaseAnchorButton> _buttons = new List<BaseAnchorButton>();

        [ContextMenu("Update positions")]
        public void UpdatePositions()
        {
            int index = 0;
            foreach (var button in _buttons)
            {
                if (!button.gameObject.activeSelf)
                {
                    continue;
                }

                // Active buttons take Y of _offset times their rank among active ones: with offset
                // 1.5 and buttons A, hidden B, C, A gets 0 and C gets 1.5.
                button.transform.localPosition = button.transform.localPosition.SetY(_offset*index);
                index++;
            }
        }

        public void UpdateStates()
        {
            _buttons.ForEach(c => c.UpdateState());
        }

        private void Awake()
        {
            _temporalOffersController.OnSavedDataUpdated += UpdateStates;
            _buttons.ForEach(c => c.OnStateChanged = UpdatePositions);
        }

        private void OnDestroy()
        {
            _temporalOffersController.OnSavedDataUpdated -= UpdateStates;
        }
    }
}
