/*
 * Developer panel component that receives the InputController by Zenject field injection and
 * declares private win and lose click handlers.
 */
using Zenject;
using Mitaro.TreasureHunters.Cells;
using UnityEngine;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Collectors;

namespace Mitaro.TreasureHunters.Game
{
    public class DeveloperWinLosePanel : MonoBehaviour
    {
        #region Properties.

        [Inject]
        private InputController _inputController = null;

        #endregion

        #region Methods.

        private void WinButtonOnClick()
        {
        }

        private void LoseButtonOnClick()
        {
        }

        #endregion
    }
}
