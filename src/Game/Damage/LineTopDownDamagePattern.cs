/*
 * Damage pattern that fires damage for each node in list order, waiting 0.02 seconds after each,
 * so ten nodes take 0.2 seconds in all.
 */
using System.Collections;
using Game.Damage.Signals;
using UnityEngine;

namespace Game.Damage
{
	public class LineTopDownDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public LineTopDownDamagePattern(DamageNodeSignal.Trigger damageNodeSignal)
		{
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private LineTopDownDamagePatternParams _params;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			// Parameters must be LineTopDownDamagePatternParams.
			_params = @params as LineTopDownDamagePatternParams;

			foreach (var node in _params.Nodes)
			{
				_damageNodeSignal.Fire(node, DestroyGroupType.LineTopDown);
				yield return new WaitForSeconds(0.02f);
			}
		}
	}
}
