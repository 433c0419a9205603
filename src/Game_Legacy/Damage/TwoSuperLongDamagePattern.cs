/*
 * Combines two super items held in nodes 0 and 1. Each animates toward the other and is tagged
 * with the SuperLongExplosion damage source. After 0.7 s, pooled fireballs fly from the first item
 * to every node from index 2 onward. After 0.3 s more, both super items are damaged. The coroutine
 * then polls each frame until every fireball callback has released its fireball, damaged its node
 * and decremented the count. With ten nodes, eight fireballs fly.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.Damage.Signals;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy.Damage
{
    public class TwoSuperLongDamagePattern : BaseDamagePattern
    {
        private readonly DamageNodeSignal _damageNodeSignal;
        private readonly SuperLongFireballPool _factory;

        private TwoSuperLongDamagePatternParams _params;
        private int _countItemsToDamage;
        
        public TwoSuperLongDamagePattern(
            SuperLongFireballPool factory,
            DamageNodeSignal damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as TwoSuperLongDamagePatternParams;
            // The two super items are excluded, so the count covers only fireball targets.
            _countItemsToDamage = _params.Nodes.Count - 2;

            var firstSuperLong = _params.Nodes[0].Cell.Item;
            var secondSuperLong = _params.Nodes[1].Cell.Item;
            // If either cell is empty, nothing animates or takes damage.
            if (firstSuperLong == null || secondSuperLong == null)
                yield break;
            var firstSuperableProperty = firstSuperLong.GetSuperableProperty();
            var secondSuperableProperty = secondSuperLong.GetSuperableProperty();
            firstSuperableProperty.AnimateTwoSuperLongCombination(secondSuperLong);
            secondSuperableProperty.AnimateTwoSuperLongCombination(firstSuperLong);
            firstSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);
            secondSuperLong.SetDamageSource(DamageSource.SuperLongExplosion);

            yield return new WaitForSeconds(.7f);

            for (var i = 2; i < _params.Nodes.Count; i++)
            {
                var fireball = _factory.GetInstance();
                // Every fireball starts at the first super item, not the second.
                fireball.transform.position = firstSuperLong.transform.position.SetZ(50);
                fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
            }

            yield return new WaitForSeconds(.3f);

            // Both super items are damaged in the same step, after the fireballs have launched.
            _damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.TwoSuperLong);
            _damageNodeSignal.Fire(_params.Nodes[1], DestroyGroupType.TwoSuperLong);

            while (_countItemsToDamage != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Called once per fireball, possibly right away when its target cell is empty.
        /// </summary>
        private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
        {
            _factory.ReleaseInstance(fireball);
            _damageNodeSignal.Fire(node, DestroyGroupType.TwoSuperLong);
            _countItemsToDamage--;
        }
    }
}
