/*
 * Holds one column of dev-tool cells as a public serialized array.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.DevTools
{
    public class CellsColumn : MonoBehaviour
    {
        public Cell[] Column;
    }
}
