/*
 * Clickable dev-tools cell: on mouse up it passes its own Coords to the callback given through
 * SetCallback.
 */
using Mitaro.TreasureHunters.Cells;
using Mitaro.TreasureHunters.Game.Field.Item;
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class Cell : MonoBehaviour
    {
        #region Properties.

        public ItemCoords Coords;

        private Action<ItemCoords> _callback;

        #endregion

        #region Methods.

        public void SetCallback(Action<ItemCoords> callback)
        {
            _callback = callback;
        }

        private void OnMouseUp()
        {
            // SetCallback must run before the cell is clicked.
            _callback.Invoke(Coords);
        }

        #endregion
    }
}
