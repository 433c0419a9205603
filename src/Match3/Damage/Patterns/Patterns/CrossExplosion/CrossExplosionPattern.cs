/*
 * Builds the cross burst from a list of damage nodes whose node 0 is the cross piece. A pooled
 * square explosion plays at the piece's position and returns itself to the pool when its clip
 * ends. The piece is hit first and the remaining nodes one frame-wait later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.CrossExplosion
{
    public class CrossExplosionPatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;

        public CrossExplosionPatternParams(List<DamageNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// The cross piece (node 0) bursts in a square explosion and is damaged; the other nodes
    /// follow 0.05 s later. With the piece gone, nothing happens.
    /// </summary>
    public class CrossExplosionPattern : Pattern
    {
        private readonly SquareExplosionsPool _pool;
        private readonly Damager _damager;

        public CrossExplosionPattern(SquareExplosionsPool pool, Damager damager)
        {
            _pool = pool;
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            var nodes = ((CrossExplosionPatternParams) @params).Nodes;
            // Node 0 is read without a count check, so the list must hold at least one node. The
            // null check comes before any damage, so the other nodes are spared too.
            var item = nodes[0].Cell.Item;
            if (item == null)
                yield break;

            var explosion = _pool.GetInstance();
            // The effect takes the item's x and y, and its z is shifted 20 units from the item's
            // z.
            explosion.transform.position = new Vector3(item.Position.x, item.Position.y, item.Position.z - 20f);
            // With no clip name the animator's default clip plays; ReleaseInstance hides the
            // effect and pushes it back on the pool's free stack at the clip's end.
            explosion.Play(_pool.ReleaseInstance);

            _damager.DealDamageToNode(nodes[0]);
            yield return new WaitForSeconds(.05f);

            // This starts at 1 because node 0 was already damaged before the wait.
            for (var i = 1; i < nodes.Count; i++)
                _damager.DealDamageToNode(nodes[i]);
        }
    }

    /// <summary>
    /// This empty subclass closes the generic over a concrete type, since Unity can only add
    /// non-generic MonoBehaviours as components.
    /// </summary>
    public class SquareExplosion : EffectAnimation<SquareExplosion>
    {
    }

    public class SquareExplosionsPool : EffectsPool<SquareExplosion>
    {
    }
}
