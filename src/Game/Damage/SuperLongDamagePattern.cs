/*
 * Damage pattern for a single super-long item at node 0: it animates that item, launches a pooled
 * fireball at every other node, damages the item itself, then waits until every fireball has
 * landed and damaged its node.
 */
using System.Collections;
using Game.Damage.Signals;

namespace Game.Damage
{
	public class SuperLongDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public SuperLongDamagePattern(SuperLongFireballPool factory, DamageNodeSignal.Trigger damageNodeSignal)
		{
			_factory = factory;
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private readonly SuperLongFireballPool _factory;

		private SuperLongDamagePatternParams _params;
		private int _countItemsToDamage;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			_params = @params as SuperLongDamagePatternParams;

			// One fireball per node after the first, so five nodes give four; the wait below ends
			// when all four callbacks have counted down.
			_countItemsToDamage = _params.Nodes.Count - 1;

			var superLong = _params.Nodes[0].Item;
			var superableProperty = superLong.GetSuperableProperty();
			superableProperty.AnimateSuperLongExplosion();

			yield return new UnityEngine.WaitForSeconds(0.3f);
			
			for (int i = 1; i < _params.Nodes.Count; ++i)
			{
				var fireball = _factory.GetInstance();
				fireball.transform.position = superLong.transform.position.SetZ(50f);
				fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
			}
			
			yield return new UnityEngine.WaitForSeconds(0.3f);
			// The item itself is damaged 0.3 seconds after launch, whether or not fireballs have
			// landed.
			_damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.SuperLong);

			while (_countItemsToDamage != 0)
			{
				yield return new UnityEngine.WaitForEndOfFrame();
			}
		}

		private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
		{
			_factory.ReleaseInstance(fireball);

			_damageNodeSignal.Fire(node, DestroyGroupType.SuperLong);
			--_countItemsToDamage;
		}
	}
}
