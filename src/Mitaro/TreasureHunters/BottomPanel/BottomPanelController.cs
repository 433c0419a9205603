/*
 * Runs the bottom panel. On Awake it subscribes the ad, invite and mail click handlers, hooks
 * every button's state callback and updates all buttons; it unsubscribes the handlers on destroy.
 * Whenever a button reports a state change, the transforms of the buttons that are not hidden go
 * to the CenterAligner and are realigned, so the visible buttons stay centered.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.BottomPanel.EventHandlers;
using Mitaro.GUI;
using UnityEngine;

namespace Mitaro.TreasureHunters.BottomPanel
{
    public class BottomPanelController : MonoBehaviour
    {
        [SerializeField] private List<BaseButton> _buttons;
        [SerializeField] private CenterAligner _aligner;

        public void UpdatePanel()
        {
            _buttons.ForEach(button => button.UpdateState());
        }

        private void Awake()
        {
            EventSubscriptions.Add<AdButtonClickEventHandler>();
            EventSubscriptions.Add<InviteButtonClickEventHandler>();
            EventSubscriptions.Add<MailButtonClickEventHandler>();

            // Callbacks are set before UpdatePanel, so state changes caused by that first update
            // can already reach ButtonStateChanged.
            _buttons.ForEach(button => button.ButtonStateChangedAction = ButtonStateChanged);
            UpdatePanel();
        }

        private void OnDestroy()
        {
            EventSubscriptions.Remove<AdButtonClickEventHandler>();
            EventSubscriptions.Remove<InviteButtonClickEventHandler>();
            EventSubscriptions.Remove<MailButtonClickEventHandler>();
        }

        private void ButtonStateChanged()
        {
            var activeTransforms = _buttons.Where(button => button.IsHidden == false).Select(button => button.transform).ToList();
            _aligner.SetObjects(activeTransforms);
            _aligner.Align();
        }
    }
}
