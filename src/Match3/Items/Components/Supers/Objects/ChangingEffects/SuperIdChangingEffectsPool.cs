/*
 * Recycles change-effect objects, delegating creation of new ones to
 * SuperIdChangingEffectsFactory. New objects are deactivated as soon as they are created,
 * activated on Get and deactivated again on Release. An idle effect therefore stays hidden until
 * it is handed out again.
 */
using JetBrains.Annotations;
using Utils.Pools;
using Zenject;

namespace Match3.Items.Components.Supers.Objects.ChangingEffects
{
    public class SuperIdChangingEffectsPool : Pool<SuperIdChangingEffect>
    {
        private readonly SuperIdChangingEffectsFactory _factory;

        public SuperIdChangingEffectsPool(DiContainer container, [NotNull] SuperIdChangingEffectsFactory factory)
        {
            _factory = factory;
        }

        protected override SuperIdChangingEffect CreateObject()
        {
            return _factory.Create();
        }

        protected override void OnGet(SuperIdChangingEffect @object)
        {
            @object.SetActive(true);
        }

        protected override void OnRelease(SuperIdChangingEffect @object)
        {
            @object.SetActive(false);
        }

        protected override void OnCreate(SuperIdChangingEffect @object)
        {
            @object.SetActive(false);
        }
    }
}
