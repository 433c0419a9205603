/*
 * Damage pattern for two combined super-long items at nodes 0 and 1. Both animate toward each
 * other and are marked as damaged by a super-long explosion. After 0.7 seconds pooled fireballs
 * fly from the first item to every other node, 0.3 seconds later both items are damaged, and the
 * coroutine then waits for every fireball to land.
 */
using System.Collections;
using Game.Damage.Signals;

namespace Game.Damage
{
	public class TwoSuperLongDamagePattern : BaseDamagePattern
	{
		#region Constructor

		public TwoSuperLongDamagePattern(SuperLongFireballPool factory, DamageNodeSignal.Trigger damageNodeSignal)
		{
			_factory = factory;
			_damageNodeSignal = damageNodeSignal;
		}

		#endregion


		private readonly DamageNodeSignal.Trigger _damageNodeSignal;

		private readonly SuperLongFireballPool _factory;

		private TwoSuperLongDamagePatternParams _params;
		private int _countItemsToDamage;


		public override IEnumerator DealDamage(BaseDamagePatternParams @params)
		{
			_params = @params as TwoSuperLongDamagePatternParams;

			// Nodes 0 and 1 get no fireball, so seven nodes launch five; at least two nodes are
			// required.
			_countItemsToDamage = _params.Nodes.Count - 2;

			var firstSuperLong = _params.Nodes[0].Item;
			var secondSuperLong = _params.Nodes[1].Item;

			var firstSuperableProperty = firstSuperLong.GetSuperableProperty();
			var secondSuperableProperty = secondSuperLong.GetSuperableProperty();
			
			firstSuperableProperty.AnimateTwoSuperLongCombination(secondSuperLong);
			secondSuperableProperty.AnimateTwoSuperLongCombination(firstSuperLong);
			
			firstSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
			secondSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
			
			yield return new UnityEngine.WaitForSeconds(0.7f);
			
			for (int i = 2; i < _params.Nodes.Count; ++i)
			{
				var fireball = _factory.GetInstance();
				fireball.transform.position = firstSuperLong.transform.position.SetZ(50f);
				fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
			}
			
			yield return new UnityEngine.WaitForSeconds(0.3f);
			
			_damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.TwoSuperLong);
			_damageNodeSignal.Fire(_params.Nodes[1], DestroyGroupType.TwoSuperLong);

			while (_countItemsToDamage != 0)
			{
				yield return new UnityEngine.WaitForEndOfFrame();
			}
		}

		private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
		{
			_factory.ReleaseInstance(fireball);

			// Each landing returns the fireball to the pool before damaging its node and lowering
			// the count the main loop waits on.
			_damageNodeSignal.Fire(node, DestroyGroupType.TwoSuperLong);
			--_countItemsToDamage;
		}
	}
}
