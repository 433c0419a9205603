/*
 * Draws a beam on one edge of a cell. The EdgeType value from the item model picks a horizontal or
 * vertical sprite and shifts it 0.35 units toward that edge. Both kinds of hit report only
 * non-final damage.
 */
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy
{
	public class Beam : BaseEdge
	{
		[SerializeField]
		private tk2dSprite _sprite;

		public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			var edgeType = itemModel["EdgeType"].ToEnum<DrareRen.Match3.EdgeType>();
			string sprite = (edgeType == DrareRen.Match3.EdgeType.Top || edgeType == DrareRen.Match3.EdgeType.Bottom) ?
				"beam_horizontal" : "beam_vertical";
			_sprite.SetSprite(sprite);
			// Only the axis across the edge moves. For example, Left sets local x to -0.35 and
			// leaves y at the prefab value.
			switch (edgeType)
			{
				case DrareRen.Match3.EdgeType.Top:
					_sprite.transform.SetLocalY(0.35f);
					break;
				case DrareRen.Match3.EdgeType.Bottom:
					_sprite.transform.SetLocalY(-0.35f);
					break;
				case DrareRen.Match3.EdgeType.Left:
					_sprite.transform.SetLocalX(-0.35f);
					break;
				case DrareRen.Match3.EdgeType.Right:
					_sprite.transform.SetLocalX(0.35f);
					break;
			}
		}

		public override void Damage()
		{
			// Both hit kinds fire with false and no delay, so a beam never reports a final hit
			// here.
			_itemDamagedSignal.Fire(this, false, 0f);
		}
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}
	}
}
