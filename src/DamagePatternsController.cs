/*
 * Chooses a damage pattern from a destroy group's type, then creates it through the Zenject
 * instantiator so its constructor dependencies (explosion pools, the field) are injected. It
 * builds the params that pattern expects and yields on the pattern's coroutine, run through
 * Execute, so the caller resumes only after this step. Each call creates a fresh pattern instance,
 * so state a pattern keeps in its fields is not shared between groups. An unknown type logs an
 * error and the coroutine ends without damaging anything.
 */
using System.Collections;
using Zenject;

public class DamagePatternsController
{
    private readonly IInstantiator _instantiator;

    public DamagePatternsController(IInstantiator instantiator)
    {
        _instantiator = instantiator;
    }

    public IEnumerator DealDamage(DestroyGroup group)
    {
        BaseDamagePattern pattern;

        switch (group.DestroyGroupType)
        {
            case DestroyGroupType.Simple:
                // Simple groups damage every node in the same frame.
                pattern = _instantiator.Instantiate<SimpleDamagePattern>();
                yield return pattern.DealDamage(new SimpleDamagePatternParams(group.Nodes)).Execute();
                break;

            case DestroyGroupType.HorizontalLineFromCenter:
                pattern = _instantiator.Instantiate<HorizontalLineFromCenterDamagePattern>();
                // Line patterns use the first node's item as the centre the line spreads out from.
                yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
                break;

            case DestroyGroupType.VerticalLineFromCenter:
                pattern = _instantiator.Instantiate<VerticalLineFromCenterDamagePattern>();
                // This is the same params shape as the horizontal case; only the pattern class
                // differs.
                yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
                break;

            case DestroyGroupType.MoveToCenter:
                pattern = _instantiator.Instantiate<MoveToCenterDamagePattern>();
	            // ItemChangedSuperType becomes the centre the nodes slide to. If it is null, the
	            // pattern skips the move and damages the nodes where they are.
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
                // No pattern runs for this type, so the group's nodes receive no damage here.
                UnityEngine.Debug.LogError("No implementation for " + group.DestroyGroupType);
                break;
        }
    }
}
