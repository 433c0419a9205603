/*
 * Damages nodes one at a time in list order, waiting 0.02 s after each, so five nodes take about
 * 0.1 s. No sorting happens here, so the caller's list order is the order on screen.
 */
using System.Collections;
using Game_Legacy.Damage.Signals;
using UnityEngine;

namespace Game_Legacy.Damage
{
    public class LineTopDownDamagePattern : BaseDamagePattern
    {
        private readonly DamageNodeSignal _damageNodeSignal;
        
        private LineTopDownDamagePatternParams _params;

        public LineTopDownDamagePattern(DamageNodeSignal damageNodeSignal)
        {
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as LineTopDownDamagePatternParams;
            foreach (var node in _params.Nodes)
            {
                _damageNodeSignal.Fire(node, DestroyGroupType.LineTopDown);
                yield return new WaitForSeconds(.02f);
            }
        }
    }
}
