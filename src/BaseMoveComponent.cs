/*
 * Base move behaviour that only sets the item's coordinates to the last path entry; Initialize
 * must run first so the item is found.
 */
using UnityEngine;
using DG.Tweening;

public abstract class BaseMoveComponent : MonoBehaviour, IMoveComponent
{
    protected BaseItem _item;

    #region Non-public Methods

    public virtual void Move(MoveInfo moveInfo)
    {
        _item.Coords = moveInfo.Positions[moveInfo.Positions.Count - 1];
    }

    public virtual void Initialize()
    {
        _item = GetComponent<BaseItem>();
    }

    #endregion
}
