/*
 * Runs the damage for one group: it takes a pattern for the group's type from the pool, wraps the
 * group's nodes in the parameter type that pattern expects, and waits for the pattern's coroutine.
 */
using System.Collections;
using Match3.Damage.Patterns.Patterns.CrossExplosion;
using Match3.Damage.Patterns.Patterns.LineFromCenter;
using Match3.Damage.Patterns.Patterns.LineTopDown;
using Match3.Damage.Patterns.Patterns.MoveToCenter;
using Match3.Damage.Patterns.Patterns.Simple;
using Match3.Damage.Patterns.Patterns.SuperLong.One;
using Match3.Damage.Patterns.Patterns.SuperLong.Two;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Match3.Damage.Patterns
{
    public class DamagePatternsManager
    {
        private readonly DamagePatternsPool _damagePatternsPool;

        public DamagePatternsManager(DamagePatternsPool damagePatternsPool)
        {
            _damagePatternsPool = damagePatternsPool;
        }

        /// <summary>
        /// Line-from-center groups pass Nodes[0].Cell as the centre, so such groups need at least
        /// one node, with the super's own cell first, as Damager builds them. MoveToCenter also
        /// passes the item that changes super type. A type with no case still fetches a pattern but
        /// runs nothing.
        /// </summary>
        public IEnumerator CoDealDamage(DamageGroup group)
        {
            var pattern = _damagePatternsPool.Get(group.DamageGroupType);

            switch (group.DamageGroupType)
            {
                case DamageGroupType.Simple:
                    yield return pattern.CoDealDamage(new SimplePatternParams(group.Nodes)).Execute();
                    break;
                case DamageGroupType.HorizontalLineFromCenter:
                    yield return pattern.CoDealDamage(new LineFromCenterPatternParams(group.Nodes[0].Cell, group.Nodes)).Execute();
                    break;
                case DamageGroupType.VerticalLineFromCenter:
                    yield return pattern.CoDealDamage(new LineFromCenterPatternParams(group.Nodes[0].Cell, group.Nodes)).Execute();
                    break;
                case DamageGroupType.MoveToCenter:
                    yield return pattern.CoDealDamage(new MoveToCenterPatternParams(group.Nodes, group.ItemChangedSuperType)).Execute();
                    break;
                case DamageGroupType.SuperLong:
                    yield return pattern.CoDealDamage(new SuperLongPatternParams(group.Nodes)).Execute();
                    break;
                case DamageGroupType.TwoSuperLong:
                    yield return pattern.CoDealDamage(new TwoSuperLongPatternParams(group.Nodes)).Execute();
                    break;
                case DamageGroupType.LineTopDown:
                    yield return pattern.CoDealDamage(new LineTopDownPatternParams(group.Nodes)).Execute();
                    break;
                case DamageGroupType.CrossExplosion:
                    yield return pattern.CoDealDamage(new CrossExplosionPatternParams(group.Nodes)).Execute();
                    break;
            }
        }
    }
}
