/*
 * Chooses and runs the damage pattern for a destroy group. Each call asks the injector for a new
 * pattern of the group's type, so the pattern's pools and signal trigger are injected and its
 * per-run state is not shared between groups. It then wraps the group's nodes in the matching
 * parameters and yields the pattern's coroutine through Execute. Unknown group types only log an
 * error.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace Game.Damage
{
	public class DamagePatternsController
	{
		#region Constructor

		public DamagePatternsController(IInstantiator instantiator)
		{
			_instantiator = instantiator;
		}

		#endregion


		private readonly IInstantiator _instantiator;


		public IEnumerator DealDamage(DestroyGroup group)
		{
			switch (group.DestroyGroupType)
			{
				case DestroyGroupType.Simple:
				{
					var pattern = _instantiator.Instantiate<SimpleDamagePattern>();
					yield return pattern.DealDamage(new SimpleDamagePatternParams(group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.HorizontalLineFromCenter:
				{
					var pattern = _instantiator.Instantiate<HorizontalLineFromCenterDamagePattern>();
					// Line patterns take the group's first node item as the center the line
					// spreads from.
					yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.VerticalLineFromCenter:
				{
					var pattern = _instantiator.Instantiate<VerticalLineFromCenterDamagePattern>();
					yield return pattern.DealDamage(new LineFromCenterDamagePatternParams(group.Nodes[0].Item, group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.MoveToCenter:
				{
					var pattern = _instantiator.Instantiate<MoveToCenterDamagePattern>();
					// The group's ItemChangedSuperType is passed as the center the nodes move
					// toward; when it is null the pattern skips movement and damages at once.
					yield return pattern.DealDamage(new MoveToCenterDamagePatternParams(group.Nodes, group.ItemChangedSuperType)).Execute();
					break;
				}
				case DestroyGroupType.SuperLong:
				{
					var pattern = _instantiator.Instantiate<SuperLongDamagePattern>();
					yield return pattern.DealDamage(new SuperLongDamagePatternParams(group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.TwoSuperLong:
				{
					var pattern = _instantiator.Instantiate<TwoSuperLongDamagePattern>();
					yield return pattern.DealDamage(new TwoSuperLongDamagePatternParams(group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.LineTopDown:
				{
					var pattern = _instantiator.Instantiate<LineTopDownDamagePattern>();
					yield return pattern.DealDamage(new LineTopDownDamagePatternParams(group.Nodes)).Execute();
					break;
				}
				case DestroyGroupType.CrossExplosion:
				{
					var pattern = _instantiator.Instantiate<CrossExplosionDamagePattern>();
					yield return pattern.DealDamage(new CrossExplosionDamagePatternParams(group.Nodes)).Execute();
					break;
				}
				default:
				{
					// An unhandled type damages nothing; the coroutine ends after logging.
					Debug.LogError("No implementation for " + group.DestroyGroupType);
					break;
				}
			}
		}
	}
}
