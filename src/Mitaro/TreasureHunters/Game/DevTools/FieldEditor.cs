/*
 * Dev tools editor panel that, when shown, also hides the items editor's selected-item panel and
 * deactivates its Cells object.
 */
using Mitaro.TreasureHunters.DevTools;
using UnityEngine;
using UnityEngine.UI;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class FieldEditor : DevToolsEditor
    {
        #region Properties.

        [SerializeField]
        private ItemsEditor _cellsEditor = null;

        #endregion

        #region Methods.

        public override void Show(bool value)
        {
            base.Show(value);

            // Hiding does nothing beyond the base call.
            if (value)
            {
                _cellsEditor.SelectedItemPanel.Show(false);
                _cellsEditor.Cells.SetActive(false);
            }
        }

        #endregion
    }
}
