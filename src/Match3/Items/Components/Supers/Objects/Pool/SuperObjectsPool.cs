/*
 * Keeps power-up visuals in separate pools keyed by SuperId, delegating creation to
 * SuperObjectsFactory. New objects are deactivated on creation, and Get activates them. Release
 * deactivates them and takes them out from under their parent, so a returned visual no longer
 * follows the item it was on.
 */
using Scenes.Match3.Items.Components.Supers;
using Match3.Items.Components.Supers.Objects.Factory;
using Utils.Pools;
using Zenject;

namespace Match3.Items.Components.Supers.Objects.Pool
{
    public class SuperObjectsPool : ParameterizedPool<SuperObject, SuperId>
    {
        private readonly SuperObjectsFactory _superObjectsFactory;

        public SuperObjectsPool(DiContainer container, SuperObjectsFactory superObjectsFactory) : base(container)
        {
            _superObjectsFactory = superObjectsFactory;
        }

        protected override SuperObject CreateObject(SuperId id)
        {
            return _superObjectsFactory.Create(new SuperObjectsFactoryParams(id));
        }

        protected override void OnGet(SuperObject @object)
        {
            @object.SetActive(true);
        }

        protected override void OnRelease(SuperObject @object)
        {
            @object.SetActive(false);
            // Super places the visual under its item's transform, so without this the pooled
            // object would keep moving with that item and be destroyed along with it.
            @object.transform.UnderTransform(null);
        }

        protected override void OnCreate(SuperObject @object)
        {
            @object.SetActive(false);
        }
    }
}
