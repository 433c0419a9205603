/*
 * Takes a node list whose node 0 holds the super-long piece. The piece's explosion animation runs,
 * then one pooled fireball is launched per other node. Each fireball's landing callback releases
 * it, damages its target and decrements a shared in-flight counter. The coroutine ends once that
 * counter is back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using Match3.Items.Properties;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.SuperLong.One
{
    using ISuperable = global::Match3.Items.Properties.ISuperable;

    public class SuperLongPatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;

        public SuperLongPatternParams(List<DamageNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// The super-long piece (node 0) explodes and sends a fireball to every other node, each
    /// damaged when its fireball lands; the piece itself is damaged 0.3 s after the launch. With
    /// the piece gone, nothing happens.
    /// </summary>
    public class SuperLongPattern : Pattern
    {
        private readonly SuperLongFireballPool _pool;
        private readonly Damager _damager;

        /// <summary>
        /// This counts fireballs still in the air; the final loop waits until it reaches zero.
        /// </summary>
        private int _flyingCount;

        public SuperLongPattern(SuperLongFireballPool pool, Damager damager)
        {
            _pool = pool;
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            var nodes = ((SuperLongPatternParams) @params).Nodes;
            var superLong = nodes[0].Cell.Item;
            if (superLong == null)
                yield break;

            // It is set before any launch to one fireball per node after the piece, so 6 nodes
            // give 5. A single node gives 0, and the final loop ends at once.
            _flyingCount = nodes.Count - 1;
            ((ISuperable) superLong).AnimateSuperLongExplosion();
            yield return new WaitForSeconds(.3f);

            for (var i = 1; i < nodes.Count; i++)
                LaunchFireball(superLong.Position, nodes[i]);

            // This wait equals the fireball's 0.3 s flight time.
            yield return new WaitForSeconds(.3f);
            _damager.DealDamageToNode(nodes[0]);

            // Waiting here makes the coroutine's end mean that every fireball's hit has been
            // dealt.
            while (_flyingCount != 0)
                yield return new WaitForEndOfFrame();
        }

        private void LaunchFireball(Vector3 from, DamageNode node)
        {
            var fireball = _pool.GetInstance();
            // The fireball starts at the piece's x and y with z set to 50, and it keeps that z
            // during the flight.
            fireball.transform.position = new Vector3(from.x, from.y, 50f);
            fireball.MoveToTarget(node, (target, ball) =>
            {
                _pool.ReleaseInstance(ball);
                _damager.DealDamageToNode(target);
                // The decrement comes after the damage, so the counter reaches zero only once the
                // last hit is done.
                _flyingCount--;
            });
        }
    }
}
