/*
 * Plays a pooled square explosion on the first node's item and damages that node with the
 * CrossExplosion type. It then waits 0.05 s and damages the remaining nodes all in one step. If
 * the first node's cell has no item, the coroutine ends before any effect or damage.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.Damage.Signals;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy.Damage
{
    public class CrossExplosionDamagePattern : BaseDamagePattern
    {
        private readonly SquareExplosionPool _factory;
        private readonly DamageNodeSignal _damageNodeSignal;

        private CrossExplosionDamagePatternParams _params;

        public CrossExplosionDamagePattern(SquareExplosionPool factory, DamageNodeSignal damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }
        

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            // The `as` cast gives null for any other params type, so callers must pass
            // CrossExplosionDamagePatternParams.
            _params = @params as CrossExplosionDamagePatternParams;
            // Node 0 is the explosion's origin, so an empty node list throws here.
            var item = _params.Nodes[0].Cell.Item;
            if (item == null)
                yield break;
            CreateExplosion(item);
            _damageNodeSignal.Fire(_params.Nodes[0], DestroyGroupType.CrossExplosion);
            yield return new WaitForSeconds(.05f);
            for (int i = 1; i < _params.Nodes.Count; i++)
            {
                _damageNodeSignal.Fire(_params.Nodes[i], DestroyGroupType.CrossExplosion);
            }
        }
        
        protected void CreateExplosion(BaseItem item)
        {
            var explosion = _factory.GetInstance();
            explosion.transform.position = item.transform.position.AddZ(-20);
            // SquareExplosion calls the callback after its 0.4 s animation, which hands the
            // instance back to the pool.
            explosion.Play(_factory.ReleaseInstance);
        }        
    }
}
