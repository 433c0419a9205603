/*
 * Owns the bottom-panel buttons. It subscribes the three click handlers for its lifetime, wires
 * each button's state-change callback to realign the panel, and refreshes every button once in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Zenject;
using Mitaro.GUI;

namespace BottomPanel
{
    public class BottomPanelController : MonoBehaviour
    {
        [SerializeField]
        private List<BaseButton> _buttons;

        [SerializeField]
        private CenterAligner _aligner;

        public void UpdatePanel()
        {
            _buttons.ForEach(button => button.UpdateState());
        }

        private void Awake()
        {
            EventSubscriptions.Add<EventHandlers.AdButtonClickEventHandler>();
            EventSubscriptions.Add<EventHandlers.InviteButtonClickEventHandler>();
            EventSubscriptions.Add<EventHandlers.MailButtonClickEventHandler>();

            _buttons.ForEach(button =>
            {
                // Plain assignment replaces any callback already set on the button, so this
                // controller is its only listener.
                button.ButtonStateChangedAction = ButtonStateChanged;
            });

            UpdatePanel();
        }

        private void OnDestroy()
        {
            EventSubscriptions.Remove<EventHandlers.AdButtonClickEventHandler>();
            EventSubscriptions.Remove<EventHandlers.InviteButtonClickEventHandler>();
            EventSubscriptions.Remove<EventHandlers.MailButtonClickEventHandler>();
        }

        private void ButtonStateChanged()
        {
            // Only buttons that are not IsHidden go to the aligner, so only those are positioned.
            var visibleButtons = _buttons.Where(button => !button.IsHidden).Select(button => button.transform).ToList();
            _aligner.SetObjects(visibleButtons);
            _aligner.Align();
        }
    }
}
