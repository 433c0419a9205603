/*
 * Base movement for an item: Move writes the path's final coordinate onto the item, and Initialize
 * must run first to fetch the BaseItem on the same GameObject.
 */
namespace Game
{
	using Moving;
	using UnityEngine;

	public abstract class BaseMoveComponent : MonoBehaviour, IMoveComponent
	{
		#region Protected Fields

		protected BaseItem _item;

		#endregion

		#region Public Methods

		public virtual void Move(MoveInfo moveInfo)
		{
			// The last entry of Positions is the destination, so Positions must hold at least one
			// entry.
			this._item.Coords = moveInfo.Positions[moveInfo.Positions.Count - 1];
		}

		public virtual void Initialize()
		{
			this._item = this.GetComponent<BaseItem>();
		}

		#endregion
	}
}
