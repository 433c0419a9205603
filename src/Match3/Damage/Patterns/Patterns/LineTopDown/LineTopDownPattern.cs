/*
 * Damages a node list strictly in list order with a fixed pause between hits; the params only
 * carry the nodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.LineTopDown
{
    public class LineTopDownPatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;

        public LineTopDownPatternParams(List<DamageNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// The nodes are damaged one after another, 0.02 s apart, in their order.
    /// </summary>
    public class LineTopDownPattern : Pattern
    {
        private readonly Damager _damager;

        public LineTopDownPattern(Damager damager)
        {
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            // The wait follows each hit, including the last, so the coroutine lasts count × 0.02 s
            // (5 nodes take 0.1 s); an empty list ends at once.
            foreach (var node in ((LineTopDownPatternParams) @params).Nodes)
            {
                _damager.DealDamageToNode(node);
                yield return new WaitForSeconds(.02f);
            }
        }
    }
}
