/*
 * Damages every node at once with the Simple group type. There is no delay or effect, and all
 * signals fire in list order on the coroutine's first step.
 */
using System.Collections;
using Game_Legacy.Damage.Signals;

namespace Game_Legacy.Damage
{
    public class SimpleDamagePattern : BaseDamagePattern
    {
        private readonly DamageNodeSignal _damageNodeSignal;
        
        private SimpleDamagePatternParams _params;
        
        public SimpleDamagePattern(DamageNodeSignal damageNodeSignal)
        {
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as SimpleDamagePatternParams;
            _params.Nodes.ForEach(node => _damageNodeSignal.Fire(node, DestroyGroupType.Simple));
            // Ends right away, so a caller yielding on this coroutine doesn't wait a frame.
            yield break;
        }
    }
}
