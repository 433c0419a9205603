/*
 * Same flow as the single super long pattern, but with two sources. The first two nodes animate
 * against each other and are marked with the super long explosion damage source. After 0.7 s, one
 * pooled fireball for each remaining node flies from the first source. After 0.3 s more both
 * sources are damaged. The coroutine then waits until every arrival callback has released its
 * fireball, damaged its node and lowered _countItemsToDamage.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class TwoSuperLongDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly DamageNodeSignal.Trigger _damageNodeSignal;
        private readonly SuperLongFireballPool _factory;
        private TwoSuperLongDamagePatternParams _params;

        private int _countItemsToDamage;

        #endregion

        #region Methods.

        public TwoSuperLongDamagePattern(SuperLongFireballPool factory, DamageNodeSignal.Trigger damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as TwoSuperLongDamagePatternParams;
            // Nodes 0 and 1 are the sources, so only later nodes are targets; 7 nodes give a count
            // of 5. At least two nodes are required.
            _countItemsToDamage = _params.Nodes.Count - 2;

            BaseItem firstSuperLong = _params.Nodes[0].Item;
            BaseItem secondSuperLong = _params.Nodes[1].Item;

            ISuperable firstSuperableProperty = firstSuperLong.GetSuperableProperty();
            ISuperable secondSuperableProperty = secondSuperLong.GetSuperableProperty();

            // Each source animates with the other source as its partner.
            firstSuperableProperty.AnimateTwoSuperLongCombination(secondSuperLong);
            secondSuperableProperty.AnimateTwoSuperLongCombination(firstSuperLong);

            firstSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
            secondSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);

            yield return new WaitForSeconds(0.7f);

            for (int i = 2; i < _params.Nodes.Count; i++)
            {
                SuperLongFireball fireball = _factory.GetInstance();
                // Every fireball starts from the first source only, at z 50, even though both
                // sources animate.
                fireball.transform.position = firstSuperLong.transform.position.SetZ(50f);
                fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
            }

            yield return new WaitForSeconds(0.3f);

            _damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.TwoSuperLong);
            _damageNodeSignal.Fire(_params.Nodes[1], DestroyGroupType.TwoSuperLong);

            while (_countItemsToDamage != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
        {
            _factory.ReleaseInstance(fireball);
            _damageNodeSignal.Fire(node, DestroyGroupType.TwoSuperLong);
            _countItemsToDamage--;
        }

        #endregion
    }
}
