/*
 * Wraps a node list in params and has the damager hit all nodes in one step, with no effect or
 * delay.
 */
using System.Collections;
using System.Collections.Generic;

namespace Match3.Damage.Patterns.Patterns.Simple
{
    public class SimplePatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;

        public SimplePatternParams(List<DamageNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// Every node of the group is damaged at once.
    /// </summary>
    public class SimplePattern : Pattern
    {
        private readonly Damager _damager;

        public SimplePattern(Damager damager)
        {
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            ((SimplePatternParams) @params).Nodes.ForEach(_damager.DealDamageToNode);
            // This makes the method an iterator, so the hits land on the first MoveNext and the
            // coroutine finishes on that same step.
            yield break;
        }
    }
}
