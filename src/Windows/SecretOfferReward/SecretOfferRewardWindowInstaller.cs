/*
 * Installs the secret offer reward window and declares its UserGotSecretOfferReward signal in
 * BindContainer, not in the sub-container, after the base bindings.
 */
using Zenject;
using Windows.SecretOfferReward.Signals;
namespace Windows.SecretOfferReward
{
    public class SecretOfferRewardWindowInstaller : WindowInstaller<SecretOfferRewardWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.SecretOfferReward;

        protected override void BindContainer(DiContainer container)
        {
            base.BindContainer(container);
            container.DeclareSignal<UserGotSecretOfferReward>();
        }
    }
}
