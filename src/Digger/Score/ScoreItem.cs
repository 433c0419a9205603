/*
 * Moving item shown when a treasure scores. Initialize stores the treasure type and picks the
 * sprite named Treasure plus that type, for example TreasureX2.
 */
using Digger.Moves;
using UnityEngine;

namespace Digger.Score
{
    public class ScoreItem : MoveItem
    {
        TreasureModel.Type _treasureType;

        public void Initialize(TreasureModel.Type treasureType)
        {
            _treasureType = treasureType;
            UpdateGraphics();
        }

        private void UpdateGraphics()
        {
            _sprite.SetSprite("Treasure" + _treasureType.ToString());
        }
    }
}
