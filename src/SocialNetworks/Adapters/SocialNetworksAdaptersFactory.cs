// The game's own code, written from its callers: SocialAdapterSelector creates the adapter of a network
// through it; SocialNetworksInstaller binds the adapters with the network id as their identifier.
using Utils.Factories;
using Zenject;

namespace SocialNetworks.Adapters
{
    public class SocialNetworksAdaptersFactoryParams : IFactoryParams
    {
        public readonly SocialNetworkId SocialNetworkId;

        public SocialNetworksAdaptersFactoryParams(SocialNetworkId socialNetworkId)
        {
            SocialNetworkId = socialNetworkId;
        }
    }

    /// <summary>
    /// A fresh adapter of the network, resolved by its id (the adapters are bound transient).
    /// </summary>
    public class SocialNetworksAdaptersFactory : Factory<SocialNetworkAdapter, SocialNetworksAdaptersFactoryParams>
    {
        public SocialNetworksAdaptersFactory(DiContainer container) : base(container)
        {
        }

        public override SocialNetworkAdapter Create(SocialNetworksAdaptersFactoryParams factoryParams = null)
        {
            return _container.ResolveId<SocialNetworkAdapter>(factoryParams.SocialNetworkId);
        }
    }
}
