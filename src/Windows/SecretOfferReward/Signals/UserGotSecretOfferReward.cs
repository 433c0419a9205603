/*
 * Zenject signal with no payload, fired when the secret offer reward has been given.
 */
using Zenject;
namespace Windows.SecretOfferReward.Signals
{
    public class UserGotSecretOfferReward : Signal<UserGotSecretOfferReward>
    {
    }
}
