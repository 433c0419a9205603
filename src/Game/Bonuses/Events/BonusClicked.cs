/*
 * Event message naming the bonus type the player clicked, set once at construction.
 */
using UnityEngine;

namespace Game.Bonuses.Events
{
    public class BonusClicked
    {
        public BonusType BonusType { get; private set; }

        public BonusClicked(BonusType bonusType)
        {
            BonusType = bonusType;
        }
    } 
}
