/*
 * Maps a destroy group's type to a damage pattern class and runs it. The pattern is created
 * through the Zenject instantiator, so its constructor dependencies (signals, pools, field) are
 * injected. Each case builds the params type its pattern casts to, and a mismatch would leave that
 * pattern with null params. The pattern's coroutine is wrapped by Execute(ExecutingSpace.Local)
 * and yielded from this coroutine. Group types without a case log an error and end without dealing
 * damage.
 */
using System.Collections;
using Utils.Extensions.Coroutines;
using Zenject;
using Game.Damage;

namespace Game_Legacy.Damage
{
    public class DamagePatternSelector
    {
        private readonly IInstantiator _instantiator;
        
        public DamagePatternSelector(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }
        
        /// <summary>
        /// A new pattern instance is made on every call, so state a pattern keeps in its fields
        /// isn't shared between groups.
        /// </summary>
        public IEnumerator CoSelectPatternAndDealDamage(DestroyGroup group)
        {
            BaseDamagePattern pattern;
            switch (group.DestroyGroupType)
            {
                case DestroyGroupType.Simple:
                    pattern = _instantiator.Instantiate<SimpleDamagePattern>();
                    yield return pattern.DealDamage(new SimpleDamagePatternParams(group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.HorizontalLineFromCenter:
                    pattern = _instantiator.Instantiate<HorizontalLineFromCenterDamagePattern>();
                    // The first node's cell becomes the line's centre, so the group's node order
                    // decides where the line starts.
                    yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Cell, group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.VerticalLineFromCenter:
                    pattern = _instantiator.Instantiate<VerticalLineFromCenterDamagePattern>();
                    yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Cell, group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.MoveToCenter:
                    pattern = _instantiator.Instantiate<MoveToCenterDamagePattern>();
                    // The group's ItemChangedSuperType item becomes the point the other items move
                    // to; if it is null, the pattern skips the movement and only deals damage.
                    yield return pattern.DealDamage(new MoveToCenterDamagePatternParams(group.Nodes, group.ItemChangedSuperType)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.SuperLong:
                    pattern = _instantiator.Instantiate<SuperLongDamagePattern>();
                    yield return pattern.DealDamage(new SuperLongDamagePatternParams(group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.TwoSuperLong:
                    pattern = _instantiator.Instantiate<TwoSuperLongDamagePattern>();
                    yield return pattern.DealDamage(new TwoSuperLongDamagePatternParams(group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.LineTopDown:
                    pattern = _instantiator.Instantiate<LineTopDownDamagePattern>();
                    yield return pattern.DealDamage(new LineTopDownDamagePatternParams(group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                case DestroyGroupType.CrossExplosion:
                    pattern = _instantiator.Instantiate<CrossExplosionDamagePattern>();
                    yield return pattern.DealDamage(new CrossExplosionDamagePatternParams(group.Nodes)).Execute(ExecutingSpace.Local);
                    break;
                default:
                    // Only logs; the coroutine then finishes and no node is damaged.
                    UnityEngine.Debug.LogError("No implementation for " + group.DestroyGroupType);
                    break;
            }
        }
    }
}
