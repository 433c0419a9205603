/*
 * Damage pattern that plays one square explosion on the first node's item, damages that node at
 * once, then damages every remaining node 0.05 seconds later.
 */
using System.Collections;
using Game.Damage.Signals;
using UnityEngine;

namespace Game.Damage
{
	public class CrossExplosionDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public CrossExplosionDamagePattern(SquareExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
		{
			_factory = factory;
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly SquareExplosionPool _factory;
		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private CrossExplosionDamagePatternParams _params;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			// The parameters must be CrossExplosionDamagePatternParams with at least one node; the
			// first node is the explosion's origin.
			_params = @params as CrossExplosionDamagePatternParams;

			CreateExplosion(_params.Nodes[0].Item);
			_damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.CrossExplosion);

			yield return new WaitForSeconds(0.05f);

			for (int i = 1; i < _params.Nodes.Count; i++)
			{
				_damageNodeSignal.Fire(_params.Nodes[i], DestroyGroupType.CrossExplosion);
			}
		}

		protected void CreateExplosion(BaseItem item)
		{
			var effect = _factory.GetInstance();
			effect.transform.position = item.transform.position.AddZ(-20);
			// The effect hands itself back to the pool when its animation callback fires.
			effect.Play(_factory.ReleaseInstance);
		}
	}
}
