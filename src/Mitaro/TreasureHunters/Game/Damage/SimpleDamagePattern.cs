/*
 * Fires the damage signal for every node in list order in one step, with no delay and no effect.
 * The coroutine finishes on its first MoveNext.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using System.Collections;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class SimpleDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly DamageNodeSignal.Trigger _damageNodeSignal;
        private SimpleDamagePatternParams _params;

        #endregion

        #region Methods.

        public SimpleDamagePattern(DamageNodeSignal.Trigger damageNodeSignal)
        {
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as SimpleDamagePatternParams;

            _params.Nodes.ForEach(x =>
            {
                _damageNodeSignal.Fire(x, DestroyGroupType.Simple);
            });

            // Makes the method an iterator so it fits the coroutine signature; all the work runs
            // on the first step.
            yield break;
        }

        #endregion
    }
}
