/*
 * Base for patterns that spread damage outward from a central cell. A subclass supplies the effect
 * at the centre and the list of node pairs. The base plays the effect, then for each pair waits
 * 0.06 s and damages both sides together with the subclass's group type. Three pairs therefore
 * finish at about 0.18 s. Either side of a pair may be null and is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using UnityEngine;

namespace Game_Legacy.Damage
{
    public abstract class LineFromCenterDamagePattern : BaseDamagePattern
    {
        protected LineFromCenterDamagePatternParams _params;
        protected LineExplosionPool _factory;
        protected DamageNodeSignal _damageNodeSignal;
        /// <summary>
        /// Rebuilt from GetPairsFromNodes on every DealDamage call.
        /// </summary>
        protected List<NodesPair> _pairs = new List<NodesPair>();
        
        /// <summary>
        /// Group type sent with every damage signal this pattern fires.
        /// </summary>
        protected abstract DestroyGroupType DestroyGroupType { get; }

        public LineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal damageNodeSignal)
        {
            _factory = factory;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as LineFromCenterDamagePatternParams;
            CreateEffect(_params.CentralItem);
            _pairs = GetPairsFromNodes();
            foreach (var pair in _pairs)
            {
                // The wait comes before each pair, so even the first pair is damaged 0.06 s after
                // the effect starts.
                yield return new WaitForSeconds(.06f);
                if (pair.FirstNode != null)
                {
                    _damageNodeSignal.Fire(pair.FirstNode, DestroyGroupType);
                }

                if (pair.SecondNode != null)
                {
                    _damageNodeSignal.Fire(pair.SecondNode, DestroyGroupType);
                }
            }
        }

        protected abstract List<NodesPair> GetPairsFromNodes();

        protected abstract void CreateEffect(Cell cell);
        
        /// <summary>
        /// Two nodes damaged in the same step, typically one on each side of the centre.
        /// </summary>
        protected struct NodesPair
        {
            public DestroyNode FirstNode;
            public DestroyNode SecondNode;
        }
    }
}
