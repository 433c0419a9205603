/*
 * Holds an item's colour, which is given through SetColor, and two inspector flags that say
 * whether the item can form a combination and whether a combination can destroy it.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultColorComponent : MonoBehaviour, IColorComponent
    {
        private ItemColor _color;
        
        [SerializeField] private bool _canMakeCombination = true;
        [SerializeField] private bool _canBeDestroyedInCombinaion = true;
        
        public bool CanMakeCombination => _canMakeCombination;
        public bool CanBeDestroyedInCombination => _canBeDestroyedInCombinaion;
        public ItemColor Color => _color;

        public void SetColor(ItemColor color)
        {
            _color = color;
        }
    }
}
