/*
 * Picks a damage pattern for a destroy group by its DestroyGroupType and builds it through the
 * Zenject instantiator, so its pools and signals are injected. It wraps the group's nodes in that
 * pattern's params type and yields the pattern's coroutine. Each call creates a new pattern
 * instance, so a pattern's fields hold state for one run only. A group type with no case only logs
 * an error, and the coroutine then ends at once.
 */
using Zenject;
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class DamagePatternsController
    {
        private readonly IInstantiator _instantiator;

        public DamagePatternsController(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }

        /// <summary>
        /// Meant to run as a coroutine. Each case yields what Execute returns for the pattern's
        /// enumerator, and this coroutine ends after that yield.
        /// </summary>
        public IEnumerator DealDamage(DestroyGroup group)
        {
            BaseDamagePattern pattern;

            switch (group.DestroyGroupType)
            {
                case DestroyGroupType.Simple:
                    pattern = _instantiator.Instantiate<SimpleDamagePattern>();
                    yield return pattern.DealDamage(new SimpleDamagePatternParams(group.Nodes)).Execute();
                    break;
                case DestroyGroupType.HorizontalLineFromCenter:
                    pattern = _instantiator.Instantiate<HorizontalLineFromCenterDamagePattern>();
                    // Both line patterns use the item of the group's first node as the centre the
                    // line spreads from, so a line group needs at least one node.
                    yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
                    break;
                case DestroyGroupType.VerticalLineFromCenter:
                    pattern = _instantiator.Instantiate<VerticalLineFromCenterDamagePattern>();
                    yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
                    break;
                case DestroyGroupType.MoveToCenter:
                    pattern = _instantiator.Instantiate<MoveToCenterDamagePattern>();
                    // ItemChangedSuperType becomes the centre the other items slide toward; when
                    // it is null, the pattern skips the move and only fires damage.
                    yield return pattern.DealDamage(new MoveToCenterDamagePatternParams(group.Nodes, group.ItemChangedSuperType)).Execute();
                    break;
                case DestroyGroupType.SuperLong:
                    pattern = _instantiator.Instantiate<SuperLongDamagePattern>();
                    yield return pattern.DealDamage(new SuperLongDamagePatternParams(group.Nodes)).Execute();
                    break;
                case DestroyGroupType.TwoSuperLong:
                    pattern = _instantiator.Instantiate<TwoSuperLongDamagePattern>();
                    yield return pattern.DealDamage(new TwoSuperLongDamagePatternParams(group.Nodes)).Execute();
                    break;
                case DestroyGroupType.LineTopDown:
                    pattern = _instantiator.Instantiate<LineTopDownDamagePattern>();
                    yield return pattern.DealDamage(new LineTopDownDamagePatternParams(group.Nodes)).Execute();
                    break;
                case DestroyGroupType.CrossExplosion:
                    pattern = _instantiator.Instantiate<CrossExplosionDamagePattern>();
                    yield return pattern.DealDamage(new CrossExplosionDamagePatternParams(group.Nodes)).Execute();
                    break;
                default:
                    Debug.LogError("No implementation for " + group.DestroyGroupType);
                    break;
            }
        }
    }
}
