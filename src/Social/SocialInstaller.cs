/*
 * Registers the social bindings with Zenject. SocialController and IntegrationController are each
 * bound as a single instance behind all their interfaces, and SocialView is created once from the
 * serialized prefab.
 */
using UnityEngine;
using Zenject;
using Social;

namespace Social
{
    public class SocialInstaller : MonoInstaller
    {
        [SerializeField]
        private SocialView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<SocialController>();
            Container.Bind<SocialView>().ToSinglePrefab(_view.gameObject);
            Container.BindAllInterfacesToSingle<Social.Integration.IntegrationController>();
        }
    }
}
