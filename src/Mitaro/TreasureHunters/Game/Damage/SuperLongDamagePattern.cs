/*
 * Plays the super long explosion on the first node's item and waits 0.3 s. It then launches one
 * pooled fireball from that item toward each other node, waits 0.3 s more and damages the first
 * node. When a fireball arrives, its callback releases it to the pool, damages its target node and
 * lowers _countItemsToDamage. The coroutine ends only when that count reaches zero.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class SuperLongDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly DamageNodeSignal.Trigger _damageNodeSignal;
        private readonly SuperLongFireballPool _factory;
        private SuperLongDamagePatternParams _params;

        private int _countItemsToDamage;

        #endregion

        #region Methods.

        public SuperLongDamagePattern(SuperLongFireballPool factory, DamageNodeSignal.Trigger damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as SuperLongDamagePatternParams;
            // Every node except the source gets a fireball, so 6 nodes give a count of 5.
            _countItemsToDamage = _params.Nodes.Count - 1;

            BaseItem superLong = _params.Nodes[0].Item;
            ISuperable superableProperty = superLong.GetSuperableProperty();

            superableProperty.AnimateSuperLongExplosion();

            yield return new WaitForSeconds(0.3f);

            for (int i = 1; i < _params.Nodes.Count; i++)
            {
                SuperLongFireball fireball = _factory.GetInstance();
                // Fireballs start at the source's x and y with z set to 50, the same z as their
                // destination.
                fireball.transform.position = superLong.transform.position.SetZ(50f);
                fireball.MoveToTarget(_params.Nodes[i], OnFireballMoveFinished);
            }

            yield return new WaitForSeconds(0.3f);

            _damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.SuperLong);

            // Arrivals that happen before this point have already lowered the count; with a single
            // node it starts at zero and the loop is skipped.
            while (_countItemsToDamage != 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnFireballMoveFinished(DestroyNode node, SuperLongFireball fireball)
        {
            _factory.ReleaseInstance(fireball);
            _damageNodeSignal.Fire(node, DestroyGroupType.SuperLong);
            _countItemsToDamage--;
        }

        #endregion
    }
}
