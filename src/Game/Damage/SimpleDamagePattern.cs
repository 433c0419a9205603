/*
 * Damage pattern that fires damage for every node at once with the Simple group type and ends
 * without waiting, so the whole group is damaged in one frame.
 */
using System.Collections;
using Game.Damage.Signals;

namespace Game.Damage
{
	public class SimpleDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public SimpleDamagePattern(DamageNodeSignal.Trigger damageNodeSignal)
		{
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private SimpleDamagePatternParams _params;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			_params = @params as SimpleDamagePatternParams;

			_params.Nodes.ForEach(node => _damageNodeSignal.Fire(node, DestroyGroupType.Simple));

			yield break;
		}
	}
}
