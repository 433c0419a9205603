/*
 * Shared flow for line patterns that spread from a central item. The effect plays once at the
 * centre, and the subclass returns the node pairs ordered by distance. Then, every 0.06 s, the
 * damage signal fires for the next pair's one or two nodes. Subclasses supply the pairing axis,
 * the effect and the DestroyGroupType sent with each signal.
 */
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Damage.Signals;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public abstract class LineFromCenterDamagePattern : BaseDamagePattern
    {
        #region Properties.

        protected abstract DestroyGroupType DestroyGroupType { get; }

        protected LineFromCenterDamagePatternParams _params;

        protected LineExplosionPool _factory;
        protected DamageNodeSignal.Trigger _damageNodeSignal;

        protected List<NodesPair> _pairs = new List<NodesPair>();

        #endregion

        #region Methods.

        public LineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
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
                // The wait comes before each pair, so even the centre pair is damaged 0.06 s after
                // the effect starts; with 5 pairs the last fires at 0.30 s.
                yield return new WaitForSeconds(0.06f);

                if (pair.FirstNode != null)
                    _damageNodeSignal.Fire(pair.FirstNode, DestroyGroupType);
                if (pair.SecondNode != null)
                    _damageNodeSignal.Fire(pair.SecondNode, DestroyGroupType);
            }
        }

        protected abstract List<NodesPair> GetPairsFromNodes();
        protected abstract void CreateEffect(BaseItem item);

        #endregion

        /// <summary>
        /// Because this is a struct, an unset SecondNode stays null, and DealDamage checks for
        /// that.
        /// </summary>
        protected struct NodesPair
        {
            public DestroyNode FirstNode;
            public DestroyNode SecondNode;
        }
    }
}
