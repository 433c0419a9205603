/*
 * Holds the field's display mode as static state, so any code can read or switch it through
 * SwitchMode. OnEnable resets the mode to Normal and records the enabled instance, so that must
 * happen before SwitchMode is called. Switching to a different mode makes every cell rearrange its
 * items for the new mode, then recolours the configured buttons. Asking for the mode already in
 * use does nothing.
 */
using System.Collections.Generic;
using LevelEditor.UIElements;
using UnityEngine;
using Zenject;

namespace LevelEditor.FieldArea
{
    public class FieldModeSwitcher : MonoBehaviour
    {
        [Inject] private IField _field;
        
        [SerializeField] private List<ButtonData> _buttons = new List<ButtonData>();

        public static FieldMode Mode { get; private set; }
        
        private static FieldModeSwitcher _instance;

        private void OnEnable()
        {
            Mode = FieldMode.Normal;
            _instance = this;
        }

        public static void SwitchMode(FieldMode mode)
        {
            if(Mode == mode)
                return;

            Mode = mode;
            // Covers all 81 cells, hidden ones included.
            foreach (var cell in _instance._field.Cells)
            {
                cell.ArrangeItems();
            }
            
            _instance.UpdateButtons();
        }

        private void OnNormalButtonClick()
        {
            SwitchMode(FieldMode.Normal);
        }
        private void OnTransparentButtonClick()
        {
            SwitchMode(FieldMode.TransparentBlockers);
        }
        private void OnTreasuresButtonClick()
        {
            SwitchMode(FieldMode.Treasures);
        }

        void UpdateButtons()
        {
            foreach (var button in _buttons)
            {
                // The button for the current mode turns blue and all others turn red; SetDirty
                // follows each colour change.
                button.Button.Color = (button.Mode == Mode ? Button.ButtonColor.Blue : Button.ButtonColor.Red);
                button.Button.SetDirty();
            }
        }
        

        [System.Serializable]
        private class ButtonData
        {
            public FieldMode Mode;
            public Button Button;
        }
    }
}
