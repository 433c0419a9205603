/*
 * Holds the item-type lists that SandMechanic uses to decide where sand may spread. The fields are
 * NonSerialized, so Unity uses the values written here rather than any saved in a scene or prefab.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class SandMechanicView : MonoBehaviour
    {
        // Про что может появится песок
        [System.NonSerialized] public List<ItemType> AvailableMainItems = new List<ItemType>()
        {
            ItemType.Tile,
            ItemType.DownItem,
            ItemType.Rune,
            ItemType.Spirit,
            ItemType.Owl,
            ItemType.Medallion
        };

        // Какие блоки могут быть под песком
        [System.NonSerialized] public List<ItemType> AvailableLockItems = new List<ItemType>()
        {
            ItemType.Cat,
            ItemType.Chain
        };
        
        /// <summary>
        /// A cell with any of these substrates never receives sand, whatever its item and blockers.
        /// </summary>
        [System.NonSerialized] public List<ItemType> DisabledSubstrateItems = new List<ItemType>()
        {
            ItemType.SpinnerCell
        };
    }
}
