/*
 * Builds damage pattern objects for a given group type through the Zenject container, so each
 * pattern gets its dependencies injected. The params struct carries only the group type, and the
 * switch in Create is the one place that maps each DamageGroupType to its pattern class.
 */
using System;
using Match3.Damage.Patterns.Patterns;
using Match3.Damage.Patterns.Patterns.CrossExplosion;
using Match3.Damage.Patterns.Patterns.LineFromCenter.Horizontal;
using Match3.Damage.Patterns.Patterns.LineFromCenter.Vertical;
using Match3.Damage.Patterns.Patterns.LineTopDown;
using Match3.Damage.Patterns.Patterns.MoveToCenter;
using Match3.Damage.Patterns.Patterns.Simple;
using Match3.Damage.Patterns.Patterns.SuperLong.One;
using Match3.Damage.Patterns.Patterns.SuperLong.Two;
using Utils.Factories;
using Utils.Extensions;
using Zenject;

namespace Match3.Damage.Patterns
{
    public class DamagePatternsFactory : Factory<Pattern, DamagePatternsFactoryParams>
    {
        public DamagePatternsFactory(DiContainer container) 
            : base(container)
        {

        }

        /// <summary>
        /// Every call instantiates a new pattern. Called with no argument, Create uses the struct
        /// default, whose DamageGroupType is the enum's zero value. A type with no case throws
        /// instead of returning null.
        /// </summary>
        public override Pattern Create(DamagePatternsFactoryParams factoryParams = new DamagePatternsFactoryParams())
        {
            switch (factoryParams.DamageGroupType)
            {
                case DamageGroupType.Simple:
                    return _container.Instantiate<SimplePattern>();
                case DamageGroupType.HorizontalLineFromCenter:
                    return _container.Instantiate<HorizontalLineFromCenterPattern>();
                case DamageGroupType.VerticalLineFromCenter:
                    return _container.Instantiate<VerticalLineFromCenterPattern>();
                case DamageGroupType.MoveToCenter:
                    return _container.Instantiate<MoveToCenterPattern>();
                case DamageGroupType.SuperLong:
                    return _container.Instantiate<SuperLongPattern>();
                case DamageGroupType.TwoSuperLong:
                    return _container.Instantiate<TwoSuperLongPattern>();
                case DamageGroupType.LineTopDown:
                    return _container.Instantiate<LineTopDownPattern>();
                case DamageGroupType.CrossExplosion:
                    return _container.Instantiate<CrossExplosionPattern>();
                default:
                    throw new Exception("cant find pattern for {0}".FormatString(factoryParams.DamageGroupType));
            }
        }
    }

    /// <summary>
    /// Passed by value; the group type is fixed when the struct is constructed.
    /// </summary>
    public struct DamagePatternsFactoryParams : IFactoryParams
    {
        public readonly DamageGroupType DamageGroupType;

        public DamagePatternsFactoryParams(DamageGroupType damageGroupType)
        {
            DamageGroupType = damageGroupType;
        }
    }
}
