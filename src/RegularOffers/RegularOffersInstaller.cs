/*
 * Binds RegularOffersController to all its interfaces as one shared instance, plus a single
 * DataHolder.
 */
using Zenject;

namespace RegularOffers
{
    public class RegularOffersInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {	
            Container.BindAllInterfacesToSingle<RegularOffersController>();
            Container.Bind<DataHolder>().ToSingle();
        }
    }
}
