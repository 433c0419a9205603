/*
 * Fires the damage signal for each node in list order and waits 0.02 s after each one, so the
 * order seen depends on how the caller sorted the nodes. For example, 10 nodes take about 0.2 s.
 */
using System.Collections;
using Mitaro.TreasureHunters.Game.Damage.Signals;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class LineTopDownDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly DamageNodeSignal.Trigger _damageNodeSignal;
        private LineTopDownDamagePatternParams _params;

        #endregion

        #region Methods.

        public LineTopDownDamagePattern(DamageNodeSignal.Trigger damageNodeSignal)
        {
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as LineTopDownDamagePatternParams;

            foreach(var node in _params.Nodes)
            {
                _damageNodeSignal.Fire(node, DestroyGroupType.LineTopDown);
                // The wait also follows the last node, so the coroutine ends 0.02 s after the
                // final signal.
                yield return new WaitForSeconds(0.02f);
            }
        }

        #endregion
    }
}
