/*
 * Base for item movers. Move sets the item's logical coordinates to the last entry of the path,
 * and Initialize must run first so that the BaseItem on this object is found.
 */
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public abstract class BaseMoveComponent : MonoBehaviour, IMoveComponent
    {
        protected BaseItem _item;

        public virtual void Move(MoveInfo moveInfo)
        {
            _item.Coords = moveInfo.Positions[moveInfo.Positions.Count - 1];
        }

        public virtual void Initialize()
        {
            _item = GetComponent<BaseItem>();
        }
    }
}
