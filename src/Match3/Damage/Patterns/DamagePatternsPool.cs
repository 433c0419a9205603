using Match3.Damage.Patterns.Patterns;
using Utils.Pools;
using Zenject;

namespace Match3.Damage.Patterns
{
    /// <summary>
    /// One pattern a damage group type, made by the factory on first use.
    /// </summary>
    public class DamagePatternsPool : ParameterizedPool<Pattern, DamageGroupType>
    {
        private readonly DamagePatternsFactory _factory;

        public DamagePatternsPool(DiContainer container, DamagePatternsFactory factory) : base(container)
        {
            _factory = factory;
        }

        protected override Pattern CreateObject(DamageGroupType damageGroupType)
        {
            return _factory.Create(new DamagePatternsFactoryParams(damageGroupType));
        }
    }
}
