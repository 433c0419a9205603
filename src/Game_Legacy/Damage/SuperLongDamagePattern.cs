/*
 * Node 0 holds the super item, which plays its explosion and, after 0.3 s, sends a pooled fireball
 * to every other node. After another 0.3 s node 0 itself is damaged. The coroutine then polls each
 * frame until every fireball's callback has run. Each callback returns its fireball to the pool,
 * damages the fireball's node and decrements the remaining count. With six nodes, five fireballs
 * fly and the count starts at 5.
 */
using System.Collections;
using Game_Legacy.Damage.Signals;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy.Damage
{
    public class SuperLongDamagePattern : BaseDamagePattern
    {
        private readonly DamageNodeSignal _damageNodeSignal;
        private readonly SuperLongFireballPool _factory;

        private SuperLongDamagePatternParams _params;
        private int _countItemsToDamage;
        
        public SuperLongDamagePattern(
            SuperLongFireballPool factory, 
            DamageNodeSignal damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }
        
        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as SuperLongDamagePatternParams;
            // Set before the null check, but only used if the coroutine reaches the fireball loop.
            _countItemsToDamage = _params.Nodes.Count - 1;

            var superLong = _params.Nodes[0].Cell.Item;
            // An empty source cell ends the pattern with no animation and no damage.
            if (superLong == null)
                yield break;
            var superableProperty = superLong.GetSuperableProperty();
            superableProperty.AnimateSuperLongExplosion();
            yield return new WaitForSeconds(.3f);
            for (var i = 1; i < _params.Nodes.Count; i++)
            {
                var fireball = _factory.GetInstance();
                fireball.transform.position = superLong.transform.position.SetZ(50);
                // A fireball whose target cell is empty calls back immediately, so the count can
                // drop inside this loop.
                fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
            }

            yield return new WaitForSeconds(.3f);
            // The source is damaged after the fireballs launch, and possibly before they land.
            _damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.SuperLong);

            while (_countItemsToDamage != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Runs once per fireball. The fireball goes back to the pool before the node is damaged,
        /// and the count reaches zero after the last one.
        /// </summary>
        private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
        {
            _factory.ReleaseInstance(fireball);
            _damageNodeSignal.Fire(node, DestroyGroupType.SuperLong);
            _countItemsToDamage--;
        }
    }
}
