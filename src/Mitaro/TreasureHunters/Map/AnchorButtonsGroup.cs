/*
 * Keeps a vertical stack of map anchor buttons. UpdateStates asks every button to refresh when
 * temporal offer data changes. Each button's state change calls UpdatePositions, which lays out
 * only the active buttons.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.TemporalOffers;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
    public class AnchorButtonsGroup : MonoBehaviour
    {
        [Inject] private readonly ITemporalOffersController _temporalOffersController;

        [SerializeField] private float _offset;
        [SerializeField] private List<BaseAnchorButton> _buttons = new List<BaseAnchorButton>();

        [ContextMenu("Update positions")]
        public void UpdatePositions()
        {
            int counter = 0;
            foreach (var button in _buttons)
            {
                if (!button.gameObject.activeSelf)
                {
                    continue;
                }

                // Only active buttons take a slot. With an offset of 1.5 and buttons A active, B
                // inactive and C active, A gets Y 0 and C gets Y 1.5. B keeps its old position.
                button.transform.localPosition = button.transform.localPosition.SetY(_offset * counter);
                counter++;
            }
        }

        public void UpdateStates()
        {
            _buttons.ForEach(c => c.UpdateState());
        }

        private void Awake() {
            _temporalOffersController.OnSavedDataUpdated += UpdateStates;

            // Assigns, rather than adds to, each button's OnStateChanged, which replaces any
            // callback already there.
            _buttons.ForEach(c => c.OnStateChanged = UpdatePositions);
        }

        private void OnDestroy() {
            _temporalOffersController.OnSavedDataUpdated -= UpdateStates;
        }
    }
}
