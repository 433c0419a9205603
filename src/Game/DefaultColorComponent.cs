/*
 * DefaultColorComponent holds an item's color, set through SetColor, and two inspector flags, both
 * true by default, that it reports as the item's combination rules.
 */
using UnityEngine;

namespace Game
{
    public class DefaultColorComponent : MonoBehaviour, IColorComponent
    {
        /// <summary>
        /// Holds only what SetColor last stored. Until then it is the default ItemColor.
        /// </summary>
        private ItemColor _color;

        [SerializeField] private bool _canMakeCombination = true;
        [SerializeField] private bool _canBeDestroyedInCombinaion = true;

        public bool CanMakeCombination
        {
            get { return _canMakeCombination; }
        }

        public bool CanBeDestroyedInCombination
        {
            get { return _canBeDestroyedInCombinaion; }
        }

        public ItemColor Color
        {
            get { return _color; }
        }

        public void SetColor(ItemColor color)
        {
            _color = color;
        }
    }
}
