/*
 * Damage pattern that first slides the group's items to the combination center and damages them
 * only once every move has finished. Movement is all or nothing: any disqualified node, or no
 * center, means no item moves and all nodes are damaged right away. A counter shared with the move
 * callback tracks moves still running.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Damage.Signals;
using Game.Field;

namespace Game.Damage
{
	public class MoveToCenterDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public MoveToCenterDamagePattern(IFieldModel fieldModel, DamageNodeSignal.Trigger damageNodeSignal)
		{
			_fieldModel = fieldModel;
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly IFieldModel _fieldModel;
		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private MoveToCenterDamagePatternParams _params;
		/// <summary>
		/// Number of moves started minus moves finished; DealDamage waits until it returns to zero.
		/// </summary>
		private int _countOfMovingItems;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			_params = @params as MoveToCenterDamagePatternParams;

			_countOfMovingItems = 0;

			if (CanMoveToCenter(_params.Nodes) && _params.Center != null)
			{
				StartMovingItemsToCenter(_params.Nodes, _params.Center);
			}

			// Polls once per frame; damage fires only after the last move callback.
			while (_countOfMovingItems != 0)
			{
				yield return new UnityEngine.WaitForEndOfFrame();
			}

			_params.Nodes.ForEach(node => _damageNodeSignal.Fire(node, DestroyGroupType.MoveToCenter));
		}

		private bool CanMoveToCenter(List<DestroyNode> nodes)
		{
			foreach (var node in nodes)
			{
				// A node with a Group set blocks movement for the whole list.
				if (node.Group != null)
				{
					return false;
				}
				
				if (!CanMoveToCenter(node.Item))
				{
					return false;
				}
			}

			return true;
		}

		private bool CanMoveToCenter(BaseItem item)
		{
			if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
			{
				return false;
			}
			
			ISuperable superable = item.GetSuperableProperty();

			if (superable != null && superable.SuperType != SuperType.Simple)
			{
				return false;
			}

			IColorable colorable = item.GetColorableProperty();
			if (colorable != null && !colorable.CanBeDestroyedInCombination)
			{
				return false;
			}

			return true;
		}

		private void StartMovingItemsToCenter(List<DestroyNode> nodes, BaseItem center)
		{
			foreach (var node in nodes)
			{
				// Counted before the move starts, so a callback arriving early cannot drive the
				// count below zero.
				_countOfMovingItems += 1;
				node.Item.MoveItemToCenterOfCombination(center.Coords, OnItemMoveFinished);
				node.Item.SetDamageSource(DamageSource.PartOfAnimatedCombination);
			}
		}
		
		private void OnItemMoveFinished()
		{
			_countOfMovingItems -= 1;
		}
	}
}
