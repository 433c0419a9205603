/*
 * Plays one pooled square explosion at the first node's item and fires the damage signal for that
 * node. It then waits 0.05 s and fires the signal for every remaining node in list order. Each
 * explosion gets the pool's release method as its completion callback.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class CrossExplosionDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly SquareExplosionPool _factory;
        private readonly DamageNodeSignal.Trigger _damageNodeSignal;

        private CrossExplosionDamagePatternParams _params;

        #endregion

        #region Methods.

        public CrossExplosionDamagePattern(SquareExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            // Callers must pass a CrossExplosionDamagePatternParams with at least one node,
            // because Nodes[0] is read straight away.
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
            SquareExplosion explosion = _factory.GetInstance();
            explosion.transform.position = item.transform.position.AddZ(-20f);
            explosion.Play(_factory.ReleaseInstance);
        }

        #endregion
    }
}
