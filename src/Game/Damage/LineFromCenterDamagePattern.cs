/*
 * Shared flow for line patterns that damage outward from a center. A subclass picks the group
 * type, splits the nodes into pairs ordered by distance from the center, and plays the effect.
 * DealDamage plays the effect on the central item, builds the pairs, then fires each pair after
 * its own 0.06 second wait.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Damage.Signals;
using UnityEngine;

namespace Game.Damage
{
	public abstract class LineFromCenterDamagePattern : BaseDamagePattern
	{
		#region Structs

		protected struct NodesPair
		{
			public DestroyNode FirstNode;
			public DestroyNode SecondNode;
		}

		#endregion


		#region Constructor

		public LineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
		{
			_factory = factory;
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		protected LineFromCenterDamagePatternParams _params;
		protected LineExplosionPool _factory;
		protected DamageNodeSignal.Trigger _damageNodeSignal;

		protected List<NodesPair> _pairs = new List<NodesPair>();


		#region Overridden Methods
		
		protected abstract DestroyGroupType DestroyGroupType { get; }

		protected abstract List<NodesPair> GetPairsFromNodes();

		protected abstract void CreateEffect(BaseItem item);

		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			_params = @params as LineFromCenterDamagePatternParams;

			CreateEffect(_params.CentralItem);

			_pairs = GetPairsFromNodes();

			foreach (var pair in _pairs)
			{
				// Waits come before each pair, so with three pairs the damage lands at 0.06, 0.12
				// and 0.18 seconds.
				yield return new WaitForSeconds(0.06f);

				if (pair.FirstNode != null)
				{
					_damageNodeSignal.Fire(pair.FirstNode, DestroyGroupType);
				}
				if (pair.SecondNode != null)
				{
					_damageNodeSignal.Fire(pair.SecondNode, DestroyGroupType);
				}
			}
		}

		#endregion
	}
}
