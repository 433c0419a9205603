/*
 * Takes a node list whose nodes 0 and 1 hold two swapped super-long pieces. Both pieces play their
 * combination animation and are marked with the super-long explosion damage source. After 0.7 s,
 * pooled fireballs leave the first piece for every later node. The pieces are damaged next, and
 * the coroutine waits until every fireball callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using Match3.Items.Properties;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.SuperLong.Two
{
    using DamageSource = global::Match3.Damage.DamageSource;
    using ISuperable = global::Match3.Items.Properties.ISuperable;

    public class TwoSuperLongPatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;

        public TwoSuperLongPatternParams(List<DamageNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// Two super-long pieces swapped together (nodes 0 and 1) play their combination, then
    /// fireballs from the first fly to every other node; the two pieces are damaged 0.3 s after
    /// the launch.
    /// </summary>
    public class TwoSuperLongPattern : Pattern
    {
        private readonly SuperLongFireballPool _pool;
        private readonly Damager _damager;

        private int _flyingCount;

        public TwoSuperLongPattern(SuperLongFireballPool pool, Damager damager)
        {
            _pool = pool;
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            var nodes = ((TwoSuperLongPatternParams) @params).Nodes;
            var first = nodes[0].Cell.Item;
            var second = nodes[1].Cell.Item;
            // Nodes 0 and 1 are read unchecked, so the list needs at least two nodes. If either
            // item is missing, no node is damaged at all.
            if (first == null || second == null)
                yield break;

            // This is one fireball per node after the two pieces, so 7 nodes give 5; exactly two
            // nodes give 0.
            _flyingCount = nodes.Count - 2;
            ((ISuperable) first).AnimateTwoSuperLongCombination(second);
            ((ISuperable) second).AnimateTwoSuperLongCombination(first);
            // Both items get this source before the damage calls below hit them.
            first.SetDamageSource(DamageSource.SuperLongExplosion);
            second.SetDamageSource(DamageSource.SuperLongExplosion);
            // This wait lets the combination animation run before any fireball is launched.
            yield return new WaitForSeconds(.7f);

            for (var i = 2; i < nodes.Count; i++)
            {
                var fireball = _pool.GetInstance();
                // Every fireball starts from the first piece's position, never from the second's,
                // with z set to 50.
                fireball.transform.position = new Vector3(first.Position.x, first.Position.y, 50f);
                fireball.MoveToTarget(nodes[i], (target, ball) =>
                {
                    _pool.ReleaseInstance(ball);
                    _damager.DealDamageToNode(target);
                    // As in the single pattern, the ball is released and its target hit before the
                    // counter drops.
                    _flyingCount--;
                });
            }

            yield return new WaitForSeconds(.3f);
            _damager.DealDamageToNode(nodes[0]);
            // Both pieces are damaged together after the fireballs' 0.3 s flight time.
            _damager.DealDamageToNode(nodes[1]);

            // The coroutine ends only when all fireball hits have been dealt.
            while (_flyingCount != 0)
                yield return new WaitForEndOfFrame();
        }
    }
}
