/*
 * Exposes the text element where MovesController shows the remaining move count.
 */
namespace Mitaro.TreasureHunters.Game.Moves
{
    using UI;
    using UnityEngine;

    public class MovesView : MonoBehaviour
    {
        public TextMeshController MovesText;
    }
}
